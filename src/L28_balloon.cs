/*
 * L28_balloon reports what the balloon touches to L28M through State: 1 while it stays in the
 * object named top, 2 while in any other trigger.
 */
using UnityEngine;

public class L28_balloon : MonoBehaviour {
	byte state;	//小球状态
	public byte State{
		set{state=value;}
		get{return state;}
	}

	/****进入物体时****/
	void OnTriggerStay2D(Collider2D other){
		//进入的物体为top
		if(other.name=="top"){
			state=1;
		}
		//否则为无效物体
		else{
			state=2;
		}
	}
}
