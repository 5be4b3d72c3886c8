/*
 * Tracks one run of the level 62 ball for L62M, which polls State: leaving startB starts a run
 * (1), touching endB during a run finishes it (2), and a run drops back to 0 when the ball slows
 * down.
 */
using UnityEngine;
using System.Collections;

public class L62_ball : MonoBehaviour {
	private byte state;
	private byte i;
	private float speed;
	public GameObject startB;
	public GameObject endB;
	public GameObject ball;

	public byte State {
		get {return state;}
	}
	
	void Start () {
		state = 0;
	}

	void Update () {
		if(state == 1) {
			speed = ball.GetComponent<Rigidbody2D>().velocity.magnitude;
			// i is set only after the 0.5-second wait, so the ball is not judged slow right as it
			// leaves startB.
			if(i == 1 && speed <= 5f) {
				state = 0;
				startB.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.name == "startB") {
			startB.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
		}
		if(other.gameObject.name == "endB" && state == 1) {
			state = 2;
			endB.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
		}
	}

	void OnCollisionExit2D(Collision2D other) {
		if(other.gameObject.name == "startB") {
			state = 1;
			i = 0;
			StartCoroutine(wait());
		}
	}

	IEnumerator wait() {
		yield return new WaitForSeconds(0.5f);
		i = 1;
	}
}
