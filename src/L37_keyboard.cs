/*
 * Handles the numpad keys for level 37. Digits build a code of up to eight characters in text, -1
 * deletes the last character, and 10 submits the code. A code matching one of seven accepted
 * strings sets State to 1, which L37M polls, then shrinks and hides the numpad. Any other code
 * clears the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class L37_keyboard : MonoBehaviour
{
	public GameObject numpad;
	public Text text;
	/// <summary>
	/// Starts at 0 and is only ever set to 1, so a solve cannot be undone.
	/// </summary>
	byte state;
	public byte State{
		get { return state; }
	}
	
	public void key(int num) {
		transform.GetComponent<AudioSource> ().Play ();
		switch (num) {

		case -1: 
			// Backspace on empty text does nothing.
			if (text.text.Length == 0) {
			} else {
				text.text = text.text.Remove (text.text.Length - 1);
			}
			break;
		case 0: 
			if (text.text.Length < 8) {
				// Appending an int to the string adds its decimal digit, e.g. "12" + 0 gives
				// "120".
				text.text += 0;
			}
			break;
		case 1: 
			if (text.text.Length < 8) { 
				text.text += 1;
			}
			break;
		case 2:  
			if (text.text.Length < 8) {
				text.text += 2;
			}
			break;
		case 3:
			if (text.text.Length < 8) {
				text.text += 3;
			}
			break;
		case 4: 
			if (text.text.Length < 8) {
				text.text += 4;
			}
			break;
		case 5:
			if (text.text.Length < 8) {
				text.text += 5;
			}
			break;
		case 6: 
			if (text.text.Length < 8) {
				text.text += 6;
			}
			break;
		case 7: 
			if (text.text.Length < 8) {
				text.text += 7;
			}
			break;
		case 8: 
			if (text.text.Length < 8) {
				text.text += 8;
			}
			break;
		case 9: 
			if (text.text.Length < 8) {
				text.text += 9;
			}
			break;
		case 10:
			switch (text.text) {
			case "1260":
			case "1395":
			case "1435":
			case "1530":
			case "1827":
			case "2187":
			case "6880":
				state = 1;
				iTween.ScaleTo (numpad, new Vector3(0.1f, 0.1f, 0), 1.0f);
				StartCoroutine (wait ());
				break;
			default:
				text.text = string.Empty;
				break;
			}
			break;
		}
	}

	private IEnumerator wait(){
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive (false);
	}

}
