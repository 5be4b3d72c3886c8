/*
 * Reports State 1 while a collider named cc2 stays inside; any trigger exit resets it to 0.
 */
using UnityEngine;

public class L45_cc3 : MonoBehaviour {
    byte state;
    public byte State {
        get {
            return state;
        }
    }
    void OnTriggerStay2D(Collider2D other) {
        if (other.name == "cc2") {
            state = 1;
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        state = 0;
    }
}
