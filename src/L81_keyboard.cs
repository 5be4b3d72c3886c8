/*
 * Builds a keypad entry of up to ten digits in a Text field. The level script polls the State
 * property; a correct entry sets it to 1 and hides the keypad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L81_keyboard : MonoBehaviour {
    public GameObject numpad;
    public Text text;
    /// <summary>
    /// Starts at 0; nothing in this class sets it back after a correct entry sets it to 1.
    /// </summary>
    private byte state;

    public byte State {
        get {
            return state;
        }
    }

    public void key(int num) {
        // The key sound plays for every press, even a backspace on an empty entry.
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case -1:
            // -1 deletes the last digit, 0 to 9 append that digit, and 10 submits.
            if (text.text.Length == 0) {
                return;
            } else {
                text.text = text.text.Remove(text.text.Length - 1);
            }
            break;
            case 0:
            // Digits past ten characters are dropped.
            if (text.text.Length < 10) {
                text.text = text.text + '0';
            }
            break;
            case 1:
            if (text.text.Length < 10) {
                text.text = text.text + '1';
            }
            break;
            case 2:
            if (text.text.Length < 10) {
                text.text = text.text + '2';
            }
            break;
            case 3:
            if (text.text.Length < 10) {
                text.text = text.text + '3';
            }
            break;
            case 4:
            if (text.text.Length < 10) {
                text.text = text.text + '4';
            }
            break;
            case 5:
            if (text.text.Length < 10) {
                text.text = text.text + '5';
            }
            break;
            case 6:
            if (text.text.Length < 10) {
                text.text = text.text + '6';
            }
            break;
            case 7:
            if (text.text.Length < 10) {
                text.text = text.text + '7';
            }
            break;
            case 8:
            if (text.text.Length < 10) {
                text.text = text.text + '8';
            }
            break;
            case 9:
            if (text.text.Length < 10) {
                text.text = text.text + '9';
            }
            break;
            case 10:
            // Compared against a fixed nine-digit code; any longer entry can never match.
            if(text.text == "458622917") {
                state = 1;
                iTween.ScaleTo(numpad, new Vector3(.1f, .1f, 0f), 1.0f);
                StartCoroutine(wait());
            } else {
                // A wrong entry is cleared so the player starts over.
                text.text = string.Empty;
            }
            break;
        }
    }

    IEnumerator wait() {
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
