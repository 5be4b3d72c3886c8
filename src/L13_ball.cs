/*
 * Records which of four yellow targets the ball has hit and turns each one green on contact. State
 * becomes 1 once all four are held, and L13M polls it to clear the level. Hitting red turns every
 * held target yellow again and drops it. Hitting side does the same and moves the ball to (0, 0.7,
 * 0).
 */
using UnityEngine;

public class L13_ball : MonoBehaviour {

	private byte state = 0;
	public GameObject[] yellow = new GameObject[4];
	private byte count;

	public GameObject ball;


	public byte State {
		get {
			return state;
		}
	}


	// Use this for initialization
	void Start () {
		state = 0;
		// Empties any slots set in the inspector, so every run starts with no target hit.
		for (byte i = 0; i < 4; i++) {
			yellow [i] = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// state drops to 0 at the first empty slot and becomes 1 only when all four are filled.
		for (byte i = 0; i < 4; i++) {
			if (yellow [i] == null) {
				state = 0;
				return;
			} else {
				state = 1 ;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other) {
		switch (other.gameObject.name) {
		case "yellow1":
			count = 0;
			// Each target has a fixed slot, so hitting it again only rewrites that same slot.
			yellow [count] = other.gameObject;
			yellow[count].GetComponent<SpriteRenderer> ().color = new Color32 (0, 255, 0, 255);
			break;
		case "yellow2":
			count = 1;
			yellow [count] = other.gameObject;
			yellow[count].GetComponent<SpriteRenderer> ().color = new Color32 (0, 255, 0, 255);
			break;
		case "yellow3":
			count = 2;
			yellow [count] = other.gameObject;
			yellow[count].GetComponent<SpriteRenderer> ().color = new Color32 (0, 255, 0, 255);
			break;
		case "yellow4":
			count = 3;
			yellow [count] = other.gameObject;
			yellow[count].GetComponent<SpriteRenderer> ().color = new Color32 (0, 255, 0, 255);
			break;
		case "red":
			for (byte i = 0; i < 4; i++) {
				if (yellow [i] != null) {
					yellow[i].GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 0, 255);
					yellow [i] = null;
				}
			}
			break;
		case "side":
			for (byte i = 0; i < 4; i++) {
				if (yellow [i] != null) {
					yellow[i].GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 0, 255);
					yellow [i] = null;
				}
			}
			ball.transform.position = new Vector3 (0f, 0.7f, 0f);
			break;
		default:
			break;
		}
	}
}
