/*
 * Holds 1, 2 or 3 while touching L5_4, L5_5 or L5_6, and 0 after leaving any trigger.
 */
using UnityEngine;

public class L21_Gear : MonoBehaviour {

	private byte flag;

	public byte Flag{
		get{ 
			return flag;
		}
	}

	void OnTriggerStay2D(Collider2D other){
		switch(other.name){
		case "L5_4":
			flag=1;
			break;
		case "L5_5":
			flag=2;
			break;
		case "L5_6":
			flag=3;
			break;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		flag=0;
	}
}
