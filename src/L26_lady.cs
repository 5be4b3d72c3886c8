/*
 * State reads 1 while this trigger stays on water_base; exiting any collider resets it.
 */
using UnityEngine;

public class L26_lady : MonoBehaviour {
	private byte state = 0;
	public byte State {
		get{
			return state;
		}
	}
	private void OnTriggerStay2D(Collider2D other){
		if (other.name == "water_base") {
			state = 1;
		}
	}
	private void OnTriggerExit2D(Collider2D other){
		state = 0;
	}
}
