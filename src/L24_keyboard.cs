/*
 * Drives an on-screen keypad that builds a digit string in text and checks it against a fixed
 * code. The level controller reads the result through State. Digit keys append and -1 deletes. 10
 * submits: a match sets state to 1 and shrinks the pad, while a miss clears the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L24_keyboard : MonoBehaviour {

	public Text text;
	public GameObject numpad;
	/// <summary>
	/// 0 until the correct code is submitted, then 1; nothing in this class sets it back.
	/// </summary>
	private byte state;
	
	public byte State
	{
		get
		{
			return state;
		}
	}
	
	public void key(int num)
	{
		// The key sound plays before any check, so a backspace on empty input still clicks.
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case -1:
			if (text.text.Length == 0)
			{
				return;
			}
			else
			{
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0:
			// Entry stops at eight characters. Adding an int to the string appends its digit, so
			// "12" + 3 gives "123".
			if (text.text.Length < 8)
			{
				text.text = text.text + 0;
			}
			break;
		case 1:
			if (text.text.Length < 8)
			{
				text.text = text.text + 1;
			}
			break;
		case 2:
			if (text.text.Length < 8)
			{
				text.text = text.text + 2;
			}
			break;
		case 3:
			if (text.text.Length < 8)
			{
				text.text = text.text + 3;
			}
			break;
		case 4:
			if (text.text.Length < 8)
			{
				text.text = text.text + 4;
			}
			break;
		case 5:
			if (text.text.Length < 8)
			{
				text.text = text.text + 5;
			}
			break;
		case 6:
			if (text.text.Length < 8)
			{
				text.text = text.text + 6;
			}
			break;
		case 7:
			if (text.text.Length < 8)
			{
				text.text = text.text + 7;
			}
			break;
		case 8:
			if (text.text.Length < 8)
			{
				text.text = text.text + 8;
			}
			break;
		case 9:
			if (text.text.Length < 8)
			{
				text.text = text.text + 9;
			}
			break;
		case 10:
			if (text.text == "37805")
			{
				state = 1;
				// Shrinks the pad to 0.1 scale; wait then deactivates it after half a second.
				iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
				StartCoroutine(wait());
			}
			else
			{
				text.text = string.Empty;
			}
			break;
		}
	}
	
	IEnumerator wait()
	{
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
