/*
 * Handles the numpad's buttons. key(num) appends digits 0 to 9 up to ten characters, -1 deletes
 * the last character, and 10 submits. A match with the stored code sets State to 1, which L44M
 * polls to finish the level, then shrinks the numpad and hides it after half a second. Any other
 * entry clears the text. Every key plays this object's AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class L44_keyboard : MonoBehaviour {
    public GameObject numpad;
    public Text text;
    /// <summary>
    /// 0 until the code is accepted; only ever set to 1, never back.
    /// </summary>
    private byte state;
    public byte State {
        get {
            return state;
        }
    }

    public void key(int num) {
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case -1:
                // Remove with index -1 throws on an empty string, so empty text is left alone.
                if (text.text.Length == 0) {
                } else {
                    text.text = text.text.Remove(text.text.Length - 1);
                }
                break;
            case 0:
                // Caps input at ten characters; adding an int to a string appends its digit, so
                // "12" plus 3 gives "123".
                if (text.text.Length < 10) {
                    text.text += 0;
                }
                break;
            case 1:
                if (text.text.Length < 10) {
                    text.text += 1;
                }
                break;
            case 2:
                if (text.text.Length < 10) {
                    text.text += 2;
                }
                break;
            case 3: 
                if (text.text.Length < 10) {
                    text.text += 3;
                }
                break;
            case 4:
                if (text.text.Length < 10) {
                    text.text += 4;
                }
                break;
            case 5:
                if (text.text.Length < 10) {
                    text.text += 5;
                }
                break;
            case 6:
                if (text.text.Length < 10) {
                    text.text += 6;
                }
                break;
            case 7:
                if (text.text.Length < 10) {
                    text.text += 7;
                }
                break;
            case 8:
                if (text.text.Length < 10) {
                    text.text += 8;
                }
                break;
            case 9:
                if (text.text.Length < 10) {
                    text.text += 9;
                }
                break;
            case 10:
                // Exact string match: a shorter or longer entry fails and clears the text.
                switch (text.text) {
                    case "862153":
                        state = 1;
                        // wait deactivates the numpad at half a second, midway through this
                        // one-second shrink.
                        iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0.0f), 1f);
                        StartCoroutine(wait());
                        break;
                    default:
                        text.text = string.Empty;
                        break;
                }
                break;
        }
    }

    IEnumerator wait() {
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
