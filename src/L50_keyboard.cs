/*
 * Each press plays the attached sound. key appends digits 0 to 9 to text while it is under 10
 * characters, -1 deletes the last character and does nothing on empty text, and 10 submits the
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L50_keyboard : MonoBehaviour
{
	public GameObject numpad;
	public Text text;
	private byte state = 0;
	public byte State {get {return state;}}
	
	public void key (int num)
	{
		transform.GetComponent<AudioSource>().Play ();
		switch(num)
		{
		case -1:
			if(text.text.Length == 0) {
				
			} else {
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0:
			if(text.text.Length < 10) {
				// Adding an int to a string appends its digits, so "12" becomes "120".
				text.text += 0;
			}
			break;
		case 1:
			if(text.text.Length < 10) {
				text.text += 1;
			}
			break;
		case 2:
			if(text.text.Length < 10) {
				text.text += 2;
			}
			break;
		case 3:
			if(text.text.Length < 10) {
				text.text += 3;
			}
			break;
		case 4:
			if(text.text.Length < 10) {
				text.text += 4;
			}
			break;
		case 5:
			if(text.text.Length < 10) {
				text.text += 5;
			}
			break;
		case 6:
			if(text.text.Length < 10) {
				text.text += 6;
			}
			break;
		case 7:
			if(text.text.Length < 10) {
				text.text += 7;
			}
			break;
		case 8:
			if(text.text.Length < 10) {
				text.text += 8;
			}
			break;
		case 9:
			if(text.text.Length < 10) {
				text.text += 9;
			}
			break;
		case 10:
			// A match sets State to 1, which never resets and which L50M polls; any other entry
			// clears the text.
			if(text.text == "1453182") {
				state = 1;
				iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
				StartCoroutine (wait());
			} else {
				text.text = string.Empty;
			}
			break;
		}
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive (false);
	}
}
