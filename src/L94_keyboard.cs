/*
 * Drives the on-screen numpad: digits build up text, and key 10 checks the entry. L94M.Update
 * polls State and treats 1 as the level being passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L94_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	byte state = 0;
    public byte State {
        get { return state; }
    }
	/// <summary>
	/// -1 deletes the last character and does nothing on empty text; 0 to 9 append that digit, up
	/// to 9 characters; any other num only plays the sound.
	/// </summary>
	public void key(int num) {
		GetComponent<AudioSource>().Play();
		switch (num) {
		case -1:
			if (text.text.Length == 0)
				return;
			text.text = text.text.Remove (text.text.Length - 1);
			break;
		case 0:
			if (text.text.Length < 9)
					text.text += "0";
			break;
		case 1:
			if (text.text.Length < 9)
				text.text += "1";
			break;
		case 2:
			if (text.text.Length < 9)
					text.text += "2";
			break;
		case 3:
			if (text.text.Length < 9)
					text.text += "3";
			break;
		case 4:
			if (text.text.Length < 9)
					text.text += "4";
			break;
		case 5:
			if (text.text.Length < 9)
					text.text += "5";
			break;
		case 6:
			if (text.text.Length < 9)
					text.text += "6";
			break;
		case 7:
			if (text.text.Length < 9)
					text.text += "7";
			break;
		case 8:
			if (text.text.Length < 9)
					text.text += "8";
			break;
		case 9:
			if (text.text.Length < 9)
					text.text += "9";
			break;
		case 10:
                // A match sets state to 1, which nothing here resets, then hides the numpad; a
                // miss clears the entry.
                if (text.text == "745302") {
                    state = 1;
                    iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
                    StartCoroutine (wait ());
                } else
					text.text = string.Empty;
			break;
		}
	}
    IEnumerator wait() {
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
