/*
 * Sets State to 1 once objects named r2, r3, r4 and r5 are all inside this trigger together,
 * tracking each one in its own slot as it enters. Any exit clears State and the leaving object's
 * slot, and Update sets State again only when all four slots are filled.
 */
using UnityEngine;

public class L90_ray : MonoBehaviour {

    /// <summary>
    /// Slots 0 to 3 hold the objects named r2 to r5.
    /// </summary>
    private GameObject[] others = new GameObject[4];
    private byte state;

    void Start()
    {
        for(byte i = 0; i < others.Length; i++)
        {
            others[i] = null;
        }
    }

    void Update()
    {
        // This is the only place State is set; it is never cleared here.
        if (others[0] != null && others[1] != null && others[2] != null && others[3] != null
            && others[0].name == "r2" && others[1].name == "r3" && others[2].name == "r4" && others[3].name == "r5")
        {
            state = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Other names are ignored. A second object with the same name replaces the one already in
        // the slot.
        switch (other.gameObject.name)
        {
            case "r2":
                others[0] = other.gameObject;
                break;
            case "r3":
                others[1] = other.gameObject;
                break;
            case "r4":
                others[2] = other.gameObject;
                break;
            case "r5":
                others[3] = other.gameObject;
                break;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Leaving any trigger clears the state, and the slot of what left, so it must come back.
        state = 0;
        for (byte i = 0; i < others.Length; i++)
            if (others[i] == other.gameObject) others[i] = null;
    }

    public byte State
    {
        get
        {
            return state;
        }
    }
}
