/*
 * Handles the numpad's keys: digits build an entry of at most ten characters in text, -1 deletes
 * the last character, and 10 submits. A submit equal to ga's L47M.ThisTime sets State to 1, which
 * L47M polls each frame, and it shrinks the numpad before deactivating it. A wrong entry is
 * cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L47_keyboard : MonoBehaviour {
    public GameObject numpad;
    public Text text;
    public GameObject ga;
    /// <summary>
    /// Only ever set to 1; nothing here resets it, so a match stays recorded.
    /// </summary>
    byte state;
    public byte State {
        get {
            return state;
        }
    }
    public void key(int num) {
        // The key clip plays for every press, even ones that change nothing, such as digits past
        // the cap.
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case -1:
                // Backspace on an empty entry changes nothing.
                if (text.text.Length == 0) {
                } else {
                    text.text = text.text.Remove(text.text.Length - 1);
                }
                break;
            case 0:
                // Each digit key keeps the ten-character cap; presses beyond it are ignored.
                if (text.text.Length < 10) {
                    // Adding an int to a string appends its decimal form, so an entry of 12
                    // followed by key 0 becomes 120.
                    text.text = text.text + 0;
                }
                break;
            case 1:
                if (text.text.Length < 10) {
                    text.text = text.text + 1;
                }
                break;
            case 2:
                if (text.text.Length < 10) {
                    text.text = text.text + 2;
                }
                break;
            case 3:
                if (text.text.Length < 10) {
                    text.text = text.text + 3;
                }
                break;
            case 4:
                if (text.text.Length < 10) {
                    text.text = text.text + 4;
                }
                break;
            case 5:
                if (text.text.Length < 10) {
                    text.text = text.text + 5;
                }
                break;
            case 6:
                if (text.text.Length < 10) {
                    text.text = text.text + 6;
                }
                break;
            case 7:
                if (text.text.Length < 10) {
                    text.text = text.text + 7;
                }
                break;
            case 8:
                if (text.text.Length < 10) {
                    text.text = text.text + 8;
                }
                break;
            case 9:
                if (text.text.Length < 10) {
                    text.text = text.text + 9;
                }
                break;
            case 10:
                // Compared as strings, so the entry must match the unpadded form, e.g. 957 for
                // 9:05:07 rather than 090507.
                if (text.text == ga.GetComponent<L47M>().ThisTime) {
                    state = 1;
                    iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
                    StartCoroutine(wait());
                } else {
                    text.text = string.Empty;
                }
                break;
        }
    }
    /// <summary>
    /// Deactivates the numpad half a second after the shrink starts, the same delay L47M uses when
    /// it closes the numpad.
    /// </summary>
    IEnumerator wait() {
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
