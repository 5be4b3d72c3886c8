/*
 * State latches at 1 when the piece first enters the collider named stop6, and nothing clears it.
 */
using UnityEngine;

public class L34_6 : MonoBehaviour {
	byte state;
	public byte State {
		get { return state; }
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.name == "stop6") {
			state = 1;
		}
	}
}
