/*
 * Tracks the ball by collisions with objects named startB and endB. Leaving startB sets State 1,
 * and touching endB in State 1 sets State 2.
 */
using UnityEngine;

public class L32_ball : MonoBehaviour {
	private byte state;
	private float speed;
	public GameObject startB; 
	public GameObject endB; 
	public GameObject ball;
	public byte State{get{return state;}}
	void Start () {state = 0;}
	
	void Update () {
		if (state == 1) {
			speed = ball.GetComponent<Rigidbody2D>().velocity.magnitude;
			// Moving at 0.3 or faster in State 1 fails the run and turns startB red, so the ball
			// must leave startB again.
			if(speed >= 0.3){
				state = 0;
				startB.GetComponent<SpriteRenderer>().color = new Color32(255,0,0,255);
			}
		}
	}
	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.name == "startB")
			startB.GetComponent<SpriteRenderer>().color = new Color32(0,255,0,255);
		if (other.gameObject.name == "endB" && state == 1) {
			state = 2;
			endB.GetComponent<SpriteRenderer>().color = new Color32(0,255,0,255);
		}
	}
	void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.name == "startB") {
			state = 1;
		}
	}
}
