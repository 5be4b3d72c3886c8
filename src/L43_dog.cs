/*
 * Holds IsTrigger at 1 while this trigger overlaps a collider named dog_base, and resets it to 0
 * on any trigger exit.
 */
using UnityEngine;
public class L43_dog : MonoBehaviour {
    private byte isTrigger;

    public byte IsTrigger {
        get {
            return isTrigger;
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (other.name == "dog_base") {
            isTrigger = 1;
        }
    }

    private void OnTriggerExit2D (Collider2D other) {
        isTrigger = 0;
    }
}
