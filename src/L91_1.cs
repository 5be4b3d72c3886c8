/*
 * State becomes 1 while this trigger touches "z1"; exiting any trigger resets it.
 */
using UnityEngine;

public class L91_1 : MonoBehaviour {
	
	private byte state = 0;

	public byte State{
		get{
			return state;
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if(other.name == "z1"){
			state = 1;
		}
	}
	void OnTriggerExit2D(Collider2D other){
		state = 0;
	}
}
