/*
 * Grows a ray sprite upward each frame until its trigger touches a collider, then brightens a
 * linked sprite if that collider is named "yellow". laButton switches the ray off, resetting its
 * length, or back on.
 */
using UnityEngine;

public class L11_ray4 : MonoBehaviour {

	private byte change = 0;
	private byte isOff = 1;
	private byte state = 1;
	public GameObject ray;
	public GameObject yellow;

	public byte IsOff {
		get {
			return isOff;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// state is 1 while nothing touches the trigger, so the ray lengthens by 0.05 in y every
		// frame.
		if (state == 1) {
			ray.transform.localScale += new Vector3 (0f, 0.05f, 0f);
		}

		if (change == 1) {
			if (yellow.GetComponent<SpriteRenderer> ().color.r < 1f) {
				// Color32 (1,1,0,0) converts to about 0.0039 per channel, so red and green rise
				// one step per frame. From red 0 this takes 255 frames to stop.
				yellow.GetComponent<SpriteRenderer> ().color += new Color32 (1, 1, 0, 0);
			}
		}

	}

	public void laButton () {
        transform.GetComponent<AudioSource>().Play();
        if (isOff == 0) {
			isOff = 1;
			ray.GetComponent<SpriteRenderer> ().enabled = true;
			ray.GetComponent<BoxCollider2D> ().enabled = true;
			state = 1;
		} else {
			isOff = 0;
			ray.GetComponent<SpriteRenderer> ().enabled = false;
			ray.GetComponent<BoxCollider2D> ().enabled = false;
			state = 0;
			change = 0;
			ray.transform.localScale = new Vector3(0.05f, 0.05f, 0f);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		state = 0;
		if (other.gameObject.name == "yellow") {
			change = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		state = 1;
	}

}
