/*
 * Handles numpad input for the level 97 puzzle. Digit keys build a string in text, and the submit
 * key compares that string with a fixed code. On a match it raises State to 1, which L97M polls
 * every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L97_keyboard : MonoBehaviour {

	public GameObject numpad;
	public Text text;

	/// <summary>
	/// Only ever set to 1 here; nothing in this class resets it to 0.
	/// </summary>
	private byte state;

	public byte State{
		get{ return state; }
	}

	/// <summary>
	/// num -1 deletes the last digit and does nothing on empty text. 0 to 9 append that digit while
	/// fewer than nine characters are shown. 10 submits, and a wrong code clears the text.
	/// </summary>
	public void key(int num){
		transform.GetComponent <AudioSource> ().Play ();
		switch (num) {
		case -1:
			if (text.text.Length == 0) {
			} else {
				text.text = text.text.Remove (text.text.Length - 1);
			}
			break;
		case 0:
			if (text.text.Length < 9) {
				text.text = text.text + 0;
			}
			break;
		case 1:
			if (text.text.Length < 9) {
				text.text = text.text + 1;
			}
			break;
		case 2:
			if (text.text.Length < 9) {
				text.text = text.text + 2;
			}
			break;
		case 3:
			if (text.text.Length < 9) {
				text.text = text.text + 3;
			}
			break;
		case 4:
			if (text.text.Length < 9) {
				text.text = text.text + 4;
			}
			break;
		case 5:
			if (text.text.Length < 9) {
				text.text = text.text + 5;
			}
			break;
		case 6:
			if (text.text.Length < 9) {
				text.text = text.text + 6;
			}
			break;
		case 7:
			if (text.text.Length < 9) {
				text.text = text.text + 7;
			}
			break;
		case 8:
			if (text.text.Length < 9) {
				text.text = text.text + 8;
			}
			break;
		case 9:
			if (text.text.Length < 9) {
				text.text = text.text + 9;
			}
			break;
		case 10:
			if (text.text == "945") {
				state = 1;
				iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
				StartCoroutine (wait ());
			} else {
				text.text = string.Empty;
			}
			break;
		}
	}

	IEnumerator wait(){
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive (false);
	}
}
