/*
 * Reports 1 through State while a collider named f22 stays in this trigger, and 0 after any
 * trigger exit.
 */
using UnityEngine;

public class L88_2 : MonoBehaviour {

    private byte state;

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "f22")
        {
            state = 1;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        state = 0;
    }

    public byte State
    {
        get
        {
            return state;
        }
    }
}
