/*
 * Handles the numpad keys: digits append to the shown text up to nine characters, -1 deletes the
 * last character, and 10 checks the text against two accepted codes. A match sets State to 1,
 * which L67M polls each frame, then shrinks the numpad and hides it 0.5 seconds later; a mismatch
 * clears the text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L67_keyboard : MonoBehaviour
{

	public GameObject numpad;//密碼面板
	public Text text;//UI文字物件
	/// <summary>
	/// Starts at 0 and is only ever set to 1; nothing in this class resets it.
	/// </summary>
	private byte state;//密碼啟動否

	/// <summary>
	/// 密碼啟動否屬性
	/// </summary>
	/// <value>The state.</value>
	public byte State {
		get { return state; }
	}

	/// <summary>
	/// 密碼按鈕執行時
	/// </summary>
	/// <param name="num">Number.</param>
	public void key (int num)
	{
		transform.GetComponent<AudioSource> ().Play ();//音效
		switch (num) {
		case -1:
			// An empty string is left alone, so Remove is never called with index -1.
			if (text.text.Length == 0) {
				
			} else {
				text.text = text.text.Remove (text.text.Length - 1);
			}
			break;
		case 0:
			// Appending the int adds its digit, so "1906" becomes "19060"; the length check caps
			// input at nine digits.
			if (text.text.Length < 9) {
				text.text = text.text + 0;
			}
			break;
		case 1:
			if (text.text.Length < 9) {
				text.text = text.text + 1;
			}
			break;
		case 2:
			if (text.text.Length < 9) {
				text.text = text.text + 2;
			}
			break;
		case 3:
			if (text.text.Length < 9) {
				text.text = text.text + 3;
			}
			break;
		case 4:
			if (text.text.Length < 9) {
				text.text = text.text + 4;
			}
			break;
		case 5:
			if (text.text.Length < 9) {
				text.text = text.text + 5;
			}
			break;
		case 6:
			if (text.text.Length < 9) {
				text.text = text.text + 6;
			}
			break;
		case 7:
			if (text.text.Length < 9) {
				text.text = text.text + 7;
			}
			break;
		case 8:
			if (text.text.Length < 9) {
				text.text = text.text + 8;
			}
			break;
		case 9:
			if (text.text.Length < 9) {
				text.text = text.text + 9;
			}
			break;
		case 10:
			//输入的密码负合
			if (text.text == "19060509" || text.text == "190659") {
				state = 1;//啟動

				iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
				StartCoroutine (wait ());
			} else {
				//输入的密码不负合，清空密码
				text.text = string.Empty;
			}
			break;
		}
	}

	/// <summary>
	/// 等待方法
	/// </summary>
	/// <returns>The wait.</returns>
	private IEnumerator wait ()
	{
		// Hides the numpad halfway through its 1-second shrink.
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive (false);
		
	}

}
