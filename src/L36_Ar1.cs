/*
 * Reports through check() the number collider the arrow rests on, as 0, 1, 3 or 5, or 9 after
 * leaving any trigger.
 */
using UnityEngine;

public class L36_Ar1 : MonoBehaviour
{
	byte num = 9;
	void OnTriggerStay2D(Collider2D other){

		switch (other.name) {
		case "number_0":
			num = 0;
			break;
		case "number_1":
			num = 1;
			break;
		case "number_3":
			num = 3;
			break;
		case "number_5":
			num = 5;
			break;
		}
	}
	void OnTriggerExit2D(Collider2D other){
		num = 9;
	}
	public byte check(){
		return num;
	}
}
