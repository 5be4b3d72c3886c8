/*
 * Numpad that builds up to ten digits in a Text and compares them with a fixed code on submit. A
 * match sets State to 1, which L5M polls, and shrinks and then hides the numpad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L5_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	/// <summary>
	/// 0 until the correct code is submitted; nothing here resets it.
	/// </summary>
	private byte state;
	public byte State{
		get{ return state; }
	}
	/// <summary>
	/// -1 deletes a digit, 0 to 9 append that digit, and 10 submits. Any other value only plays the
	/// sound.
	/// </summary>
	public void key (int num) {
		GetComponent<AudioSource> ().Play ();
		switch (num) {
		case -1:
		{
			if (text.text.Length==0) {	return;	}
			text.text = text.text.Remove(text.text.Length-1);
				break;
			}
		case 0:
			{
				// The int is appended by string concatenation, so "12" plus 3 gives "123". The
				// tenth digit is accepted and an eleventh is ignored.
				if (text.text.Length <10)
				text.text = text.text + 0;
				break;
			}
		case 1:
			{
				if (text.text.Length <10)
				text.text = text.text + 1;
				break;
			}
		case 2:
			{
				if (text.text.Length <10)
				text.text = text.text + 2;
				break;
			}
		case 3:
			{
				if (text.text.Length <10)
				text.text = text.text + 3;
				break;
			}
		case 4:
			{
				if (text.text.Length <10)
				text.text = text.text + 4;
				break;
			}
		case 5:
			{
				if (text.text.Length <10)
				text.text = text.text + 5;
				break;
			}
		case 6:
			{
				if (text.text.Length <10)
				text.text = text.text + 6;
				break;
			}
		case 7:
			{
				if (text.text.Length <10)
				text.text = text.text + 7;
				break;
			}
		case 8:
			{
				if (text.text.Length <10)
				text.text = text.text + 8;
				break;
			}
		case 9:
			{
				if (text.text.Length <10)
				text.text = text.text + 9;
				break;
			}
		case 10:
			{
				// A wrong code clears the whole entry rather than the last digit.
				if(text.text == "9696966936")
				{state = 1;
				iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1.0f);
				StartCoroutine(wait());}
				else{text.text=string.Empty;}
					break;
				}
			}
		}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
