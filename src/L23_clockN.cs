/*
 * IsTrigger is 1 while touching a trigger named clock_N, -1 while touching any other trigger, and
 * 0 after any exit; L23M needs 1.
 */
using UnityEngine;

public class L23_clockN : MonoBehaviour {
	private sbyte isTrigger = 0;
	
	public sbyte IsTrigger {
		get { return isTrigger; }
	}
	void OnTriggerStay2D(Collider2D other) {
		if (other.name == "clock_N") {
			isTrigger = 1;
		} else {
			isTrigger = -1;
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		isTrigger = 0;
	}
}
