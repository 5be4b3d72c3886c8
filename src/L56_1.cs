/*
 * Sits on each paint. State is 1 while the paint is held or overlaps a trigger. On a trigger exit
 * with State 0, it copies its head child's color onto a flag collider named after one of six
 * colors and shows that flag.
 */
using UnityEngine;

public class L56_1 : MonoBehaviour {

	byte state;

	public byte State{
		get{ return state;}
		set{ state=value;}
	}

	void OnTriggerStay2D(Collider2D other){
		state=1;
	}

	void OnTriggerExit2D(Collider2D other){
		if(state==0){
			switch (other.name){
			case "blue":
			case "green":
			case "red":
			case "yellow":
			case "white":
			case "black":
				other.gameObject.GetComponent<SpriteRenderer>().color=transform.FindChild("head").GetComponent<SpriteRenderer>().color;
				other.gameObject.GetComponent<SpriteRenderer>().enabled=true;
				state=0;
				break;
			}
		}
	}
}
