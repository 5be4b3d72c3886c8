/*
 * Reports State 1 after a trigger contact begins and 0 after any contact ends.
 */
using UnityEngine;

public class L87_w : MonoBehaviour {

	byte state;

	public byte State{
		get{return state;}
	}

	void OnTriggerEnter2D(Collider2D other){
		state = 1;
	}
	void OnTriggerExit2D(Collider2D other){
		state = 0;
	}
}
