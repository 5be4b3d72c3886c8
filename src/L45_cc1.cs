/*
 * Reports State 1 while a collider named L45_c stays inside; any trigger exit resets it to 0.
 */
using UnityEngine;

public class L45_cc1 : MonoBehaviour {
    byte state;
    public byte State {
        get {
            return state;
        }
    }
    void OnTriggerStay2D(Collider2D other) {
        if (other.name == "L45_c") {
            state = 1;
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        state = 0;
    }
}
