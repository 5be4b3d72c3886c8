/*
 * Drives the on-screen keypad, editing text through key: -1 deletes, 0 to 9 add digits and 10
 * submits. A submitted string from the accepted list sets State to 1, which L15M polls, and closes
 * the keypad. Any other submission clears the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class L15_keyboard : MonoBehaviour
{
    public GameObject numpad;
    public Text text;
    /// <summary>
    /// Once set to 1, nothing here resets it.
    /// </summary>
    byte state;

    public byte State
    {
        get
        {
            return state;
        }
    }

    public void key(int num)
    {
        // The key sound plays on every press, including presses that change nothing.
        GetComponent<AudioSource>().Play();
        switch (num)
        {
            case -1:
                if (text.text.Length == 0) { }
                else
                {
                    text.text = text.text.Remove(text.text.Length - 1);
                }
                break;

            case 0:
                if (text.text.Length < 8)
                {
                    // Appending an int adds its digit as text. The length check caps entry at
                    // eight characters, so a ninth digit is ignored.
                    text.text += 0;
                }
                break;
            case 1:
                if (text.text.Length < 8)
                {
                    text.text += 1;
                }
                break;
            case 2:
                if (text.text.Length < 8)
                {
                    text.text += 2;
                }
                break;
            case 3:
                if (text.text.Length < 8)
                {
                    text.text += 3;
                }
                break;
            case 4:
                if (text.text.Length < 8)
                {
                    text.text += 4;
                }
                break;
            case 5:
                if (text.text.Length < 8)
                {
                    text.text += 5;
                }
                break;
            case 6:
                if (text.text.Length < 8)
                {
                    text.text += 6;
                }
                break;
            case 7:
                if (text.text.Length < 8)
                {
                    text.text += 7;
                }
                break;
            case 8:
                if (text.text.Length < 8)
                {
                    text.text += 8;
                }
                break;
            case 9:
                if (text.text.Length < 8)
                {
                    text.text += 9;
                }
                break;
            case 10:
                // The six accepted strings each extend the previous one by a digit and run from
                // three to eight digits long. Typing 3, 1, 4 then submit succeeds; typing 3, 1, 5
                // clears the entry.
                switch (text.text)
                {
                    case "314":
                    case "3141":
                    case "31415":
                    case "314159":
                    case "3141592":
                    case "31415926":
                        state = 1;
                        iTween.ScaleTo(numpad, new Vector3(.1f, .1f, 0f), 1);
                        StartCoroutine(wait());
                        break;
                    default:
                        text.text = string.Empty;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Deactivates numpad once the half-second shrink started in key has finished.
    /// </summary>
    System.Collections.IEnumerator wait()
    {
        yield return new WaitForSeconds(.5f);
        numpad.SetActive(false);
    }
}
