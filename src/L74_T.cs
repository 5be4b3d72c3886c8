/*
 * Re-enables physics on any 2D body leaving this trigger by clearing its kinematic flag.
 */
using UnityEngine;

public class L74_T : MonoBehaviour {

    private byte state;

    public byte State {
        get {
            return state;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        other.GetComponent<Rigidbody2D>().isKinematic = false;
    }
}
