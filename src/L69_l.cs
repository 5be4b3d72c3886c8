using UnityEngine;

/// <summary>
/// Scanner beam: reports which target (1 to 4) it overlaps, 0 for none, and shows that target while
/// it overlaps.
/// </summary>
public class L69_l : MonoBehaviour {
	private byte state;
	public byte State{get{return state;}}
	private byte soundPlayed;

	private void OnTriggerStay2D(Collider2D other) {
		// soundPlayed makes the sound play once per contact instead of every physics step the overlap
		// lasts.
		if (soundPlayed == 0) {
			GetComponent<AudioSource>().Play();
			soundPlayed = 1;
		}
		// Colliders with other names still trigger the sound but leave the state unchanged.
		switch(other.name) {
		case "b1":
			state = 1;
			other.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			break;
		case "b2":
			state = 2;
			other.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			break;
		case "b3":
			state = 3;
			other.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			break;
		case "b4":
			state = 4;
			other.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			break;
		}
	}
	private void OnTriggerExit2D(Collider2D other) {
		// Hides whatever left, except a found target, whose collider the level has switched off so
		// it stays visible; state and sound reset for the next contact.
		if (other.enabled)
			other.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		state = 0;
		soundPlayed = 0;
	}
}
