/*
 * Numeric pad: key() appends digits up to ten characters, deletes with -1 and checks the entry
 * with 10. A match sets State to 1, which L75M polls in Update, then shrinks and hides the pad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L75_keyboard : MonoBehaviour
{
    public GameObject numpad;
    public Text text;
    private byte state;
    public byte State{
        get{
            return state;
        }
    }
    public void key(int num){
        transform.GetComponent<AudioSource>().Play ();
        switch (num)
        {
            // -1 is backspace; on empty text it returns before any change.
            case -1: if (text.text.Length == 0)
                    return;
                else
                    text.text = text.text.Remove(text.text.Length - 1);
                break;
            // Adding the int to the string appends its digit; entries stop growing at ten
            // characters.
            case 0:  if (text.text.Length < 10)
                    text.text = text.text + 0; break;
            case 1:
                if (text.text.Length < 10)
                    text.text = text.text + 1; break;
            case 2:
                if (text.text.Length < 10)
                    text.text = text.text + 2; break;
            case 3: if (text.text.Length < 10)
                    text.text = text.text + 3; break;
            case 4: if (text.text.Length < 10)
                    text.text = text.text + 4; break;
            case 5: if (text.text.Length < 10)
                    text.text = text.text + 5; break;
            case 6: if (text.text.Length < 10)
                    text.text = text.text + 6; break;
            case 7: if (text.text.Length < 10)
                    text.text = text.text + 7; break;
            case 8: if (text.text.Length < 10)
                    text.text = text.text + 8; break;
            case 9: if (text.text.Length < 10)
                    text.text = text.text + 9; break;
            // 10 submits: a match sets state to 1 and nothing resets it, while a miss clears the
            // entry.
            case 10: if (text.text == "123456780")
                {
                    state = 1;
                    iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1.0f);
                    StartCoroutine(wait());
                }
                else
                    text.text = string.Empty;
                break;
        }
    }
    private IEnumerator wait()
    {
        // Deactivation waits half a second so the shrink started above can play first.
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
