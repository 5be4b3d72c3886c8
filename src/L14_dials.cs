/*
 * Four identical components, one per dial, each exposing a byte that L14M polls. It is 1 while the
 * dial's 2D trigger stays in contact with another collider and 0 after a contact ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class L14_m1 : MonoBehaviour
{
    byte triggerNum;

    public byte TriggerNum
    {
        get
        {
            return triggerNum;
        }
    }

    /// <summary>
    /// Stay fires every physics step during contact, so the flag returns to 1 even after one of two
    /// overlapping colliders leaves.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        triggerNum = 1;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        triggerNum = 0;
    }
}

public class L14_m2 : MonoBehaviour
{
    byte triggerNum;

    public byte TriggerNum
    {
        get
        {
            return triggerNum;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        triggerNum = 1;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        triggerNum = 0;
    }
}

public class L14_m3 : MonoBehaviour
{
    byte triggerNum;

    public byte TriggerNum
    {
        get
        {
            return triggerNum;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        triggerNum = 1;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        triggerNum = 0;
    }
}

public class L14_m4 : MonoBehaviour
{
    byte triggerNum;

    public byte TriggerNum
    {
        get
        {
            return triggerNum;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        triggerNum = 1;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        triggerNum = 0;
    }
}
