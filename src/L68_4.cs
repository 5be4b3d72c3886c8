/*
 * State turns 1 while p4 overlaps this board; any collider leaving resets it to 0.
 */
using UnityEngine;

public class L68_4 : MonoBehaviour {
	private byte state;
	public byte State{get{return state;}}
	private void OnTriggerStay2D(Collider2D other) {
		if (other.name == "p4") {
			state = 1;
		}
	}
	private void OnTriggerExit2D(Collider2D other) {
		state = 0;
	}
}
