/*
 * Works like L36_Ar1 for the second arrow, but recognises number_0, number_2R and number_4R as 0,
 * 2 and 4.
 */
using UnityEngine;

public class L36_Ar2 : MonoBehaviour
{
	byte num = 9;
	void OnTriggerStay2D(Collider2D other){

		switch (other.name) {
		case "number_0":
			num = 0;
			break;
		case "number_2R":
			num = 2;
			break;
		case "number_4R":
			num = 4;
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
