/*
 * Handles numpad keys for level 40: digits are added to a text field of up to 10 characters, -1
 * deletes the last character and 10 submits. A match with the expected code sets State to 1, which
 * L40M reads every frame, and closes the numpad; any other entry clears the field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class L40_keyboard : MonoBehaviour
{
	//如果密码正确是1
	byte state;

	public GameObject numpad;
	public Text text;

	public byte State
	{
		get{ return state; }
	}

	public void key (int num)
	{
		// The key sound plays on every call, including ignored keys.
		transform.GetComponent<AudioSource> ().Play ();
		switch (num)
		{
		//backspace
		case -1:
			if (text.text.Length == 0)
			{
			}
			else
				text.text = text.text.Remove (text.text.Length - 1);
			break;
		//0-9
		case 0:
			// Adding an int to the string appends its digit; input stops growing at 10 characters.
			if (text.text.Length < 10)
				text.text += 0;
			break;
		case 1:
			if (text.text.Length < 10)
				text.text += 1;
			break;
		case 2:
			if (text.text.Length < 10)
				text.text += 2;
			break;
		case 3:
			if (text.text.Length < 10)
				text.text += 3;
			break;
		case 4:
			if (text.text.Length < 10)
				text.text += 4;
			break;
		case 5:
			if (text.text.Length < 10)
				text.text += 5;
			break;
		case 6:
			if (text.text.Length < 10)
				text.text += 6;
			break;
		case 7:
			if (text.text.Length < 10)
				text.text += 7;
			break;
		case 8:
			if (text.text.Length < 10)
				text.text += 8;
			break;
		case 9:
			if (text.text.Length < 10)
				text.text += 9;
			break;
		//enter
		case 10:
			switch (text.text)
			{
			case "54523":
				// Nothing in this class resets state, so it stays 1 once the code is accepted.
				state = 1;
				iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
				StartCoroutine (wait());
				break;
			default:
				text.text = string.Empty;
				break;
			}
			break;
		}
	}

	IEnumerator wait ()
	{
		// This deactivates the numpad half a second into the one-second shrink tween.
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive (false);
	}
}
