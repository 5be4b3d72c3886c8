/*
 * Turns off 2D gravity for the whole scene, then slides this object left at one unit per second,
 * turning right after touching l1 and back left after touching anything else.
 */
using UnityEngine;

public class L85_b1 : MonoBehaviour {
	byte state;

	void Awake(){
		Physics2D.gravity = new Vector2(0,0);
	}
	void Update () {
		if(state==0){
			transform.Translate (-Time.deltaTime, 0, 0);
		}else{
			transform.Translate (Time.deltaTime, 0, 0);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.name=="l1"){
			state=1;
		}else{
			state=0;
		}
	}
}
