/*
 * State is 1 while overlapping hand1_bl and returns to 0 on leaving any trigger.
 */
using UnityEngine;

public class L35_hand3 : MonoBehaviour {
	byte state;
	public byte State {
		get { return state; }
	}
	
	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "hand1_bl") {
			state = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}
