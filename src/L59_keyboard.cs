/*
 * Collects up to nine typed digits into text and compares them with a fixed code on submit. A
 * match sets State to 1, which L59M polls; nothing here resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L59_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	
	byte state;

	public byte State {
		get {return state;}
	}
	
	public void key(int num){
		transform.GetComponent<AudioSource>().Play ();
		switch (num) {
			// Backspace; on empty text it returns after the key sound has already played.
			case -1:
				if (text.text.Length == 0) {
					return;
				} else {
					text.text = text.text.Remove (text.text.Length - 1);
				}
				break;
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				if (text.text.Length < 9) {
					text.text += num;
				}
				break;
			case 10:
				if (text.text == "594201314") {
					state = 1;
					iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
					StartCoroutine (wait ());
				} else {
					text.text = string.Empty;
				}
				break;
		}
	}
	
	IEnumerator wait () {
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive (false);
	}
}
