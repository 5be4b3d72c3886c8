/*
 * State is 1 while this trigger overlaps stop4 and drops to 0 when it leaves any trigger.
 */
using UnityEngine;

public class L34_4 : MonoBehaviour {
	byte state;
	public byte State {
		get { return state; }
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "stop4") {
			state = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}
