/*
 * Gives IsTrigger 1 while touching a trigger named horse_base; leaving any trigger resets it to 0.
 */
using UnityEngine;

public class L22horse : MonoBehaviour {
	private byte isTrigger = 0;

	public byte IsTrigger {
		get { return isTrigger; }
	}
	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "horse_base") {
			isTrigger = 1;
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		isTrigger = 0;
	}
}
