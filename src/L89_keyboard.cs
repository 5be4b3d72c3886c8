/*
 * Backs the numpad buttons. key appends digits to the Text up to nine characters, -1 deletes the
 * last character and 10 submits. A submitted text equal to the fixed code sets State to 1, which
 * L89M polls, then shrinks the pad and deactivates it half a second later. Any other submission
 * clears the text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L89_keyboard : MonoBehaviour {

    public GameObject numpad;
    public Text text;

    /// <summary>
    /// Starts at 0 and only becomes 1 on an accepted submission.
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
        // Every press plays this object's sound, even a num that matches no case.
        transform.GetComponent<AudioSource>().Play();

        switch (num)
        {
            case -1:
                // Backspace on empty text does nothing.
                if (text.text.Length == 0)
                {}
                else
                {
                    text.text = text.text.Remove(text.text.Length - 1);
                }
                break;
            case 0:
                // Caps entry at nine characters; the int is appended as its decimal digit, so
                // pressing 0 adds the character 0.
                if (text.text.Length < 9)
                {
                    text.text = text.text + 0;
                }
                break;
            case 1:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 1;
                }
                break;
            case 2:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 2;
                }
                break;
            case 3:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 3;
                }
                break;
            case 4:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 4;
                }
                break;
            case 5:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 5;
                }
                break;
            case 6:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 6;
                }
                break;
            case 7:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 7;
                }
                break;
            case 8:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 8;
                }
                break;
            case 9:
                if (text.text.Length < 9)
                {
                    text.text = text.text + 9;
                }
                break;
            case 10:
                // Once set, State never goes back to 0.
                if(text.text == "951290411")
                {
                    state = 1;
                    iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
                    StartCoroutine(wait());
                }
                else
                {
                    // A wrong code wipes the whole entry rather than its last digit.
                    text.text = string.Empty;
                }
                break;
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        // Runs half a second after the one-second shrink starts, so the pad disappears part-way
        // through.
        numpad.SetActive(false);
    }
}
