/*
 * Turns presses on an on-screen numeric keypad into a typed code. Each call to key first plays the
 * attached AudioSource. Digits 0 to 9 are appended to the shown Text, -1 deletes the last
 * character, and 10 confirms the entry. A matching confirm sets State to 1, shrinks the keypad
 * with iTween and starts wait to deactivate it; a wrong one clears the entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L77_keyboard : MonoBehaviour {

    // 数字键盘
    public GameObject numpad;
    // 显示的数字
    public Text text;
    // 是否已经通关，默认为0，当输入25142245时，变为1
    private byte state = 0;

    /// <summary>
    /// Read-only view of the solved flag. key only ever sets it to 1, and nothing here resets it.
    /// </summary>
    public byte State {
        get { return state; }
    }

    // 每个按钮的响应事件
    public void key(int num) {
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case -1:
                // Stops Remove from being called with index -1 when the entry is empty.
                if (text.text.Length == 0) return;
                text.text = text.text.Remove(text.text.Length - 1);
                break;
            case 0:
                // Caps the entry at ten characters: once "0123456789" is shown, further digits are
                // ignored, although the click sound has already played.
                if (text.text.Length >= 10) return;
                text.text += 0;
                break;
            case 1:
                if (text.text.Length >= 10) return;
                text.text += 1;
                break;
            case 2:
                if (text.text.Length >= 10) return;
                text.text += 2;
                break;
            case 3:
                if (text.text.Length >= 10) return;
                text.text += 3;
                break;
            case 4:
                if (text.text.Length >= 10) return;
                text.text += 4;
                break;
            case 5:
                if (text.text.Length >= 10) return;
                text.text += 5;
                break;
            case 6:
                if (text.text.Length >= 10) return;
                text.text += 6;
                break;
            case 7:
                if (text.text.Length >= 10) return;
                text.text += 7;
                break;
            case 8:
                if (text.text.Length >= 10) return;
                text.text += 8;
                break;
            case 9:
                if (text.text.Length >= 10) return;
                text.text += 9;
                break;
            case 10:
                // 输入正确，通关
                if (text.text == "25142245") {
                    state = 1;
                    // 数字键盘缩小动画
                    iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
                    StartCoroutine(wait());
                } 
                else text.text = string.Empty;
                break;
        }
    }

    // 协程，隐藏数字键盘
    IEnumerator wait() {
        // Hides the keypad after 0.5 s, which is halfway through the one-second shrink started in
        // key.
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}
