/*
 * State reads 1 while this trigger stays on lady_base; exiting any collider resets it.
 */
using UnityEngine;

public class L26_wood : MonoBehaviour {
	private byte state = 0;
	public byte State {
		get{
			return state;
		}
	}
	private void OnTriggerStay2D(Collider2D other){
		if (other.name == "lady_base") {
			state = 1;
		}
	}
	private void OnTriggerExit2D(Collider2D other){
		state = 0;
	}
}
