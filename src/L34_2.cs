/*
 * State becomes 1 while the piece touches stop2 or when it leaves any trigger, and nothing resets
 * it.
 */
using UnityEngine;

public class L34_2 : MonoBehaviour {
	byte state;
	public byte State {
		get { return state; }
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "stop2") {
			state = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		state = 1;
	}
}
