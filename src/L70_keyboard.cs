/*
 * Handles the numpad for the blinking-light level. Digit keys append to the display up to nine
 * characters, -1 deletes the last character, and 10 checks the entry against a fixed code. A wrong
 * code clears the entry. The right code sets State to 1, which the level script polls every frame,
 * then shrinks and hides the pad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L70_keyboard : MonoBehaviour
{
	public GameObject numpad;            //数字盘
	public Text text;                    //输入框
	/// <summary>
	/// Once set to 1, it is never reset in this class.
	/// </summary>
	byte state = 0;                   //状态 0未输密码 1已输密码

	public byte State
	{
		get { return state; }
	}

	//数字盘 -1退格 0-9数字 10确认
	public void key(int num)
	{
		// The key sound plays on every press, even when the input is ignored.
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case -1:
			if (text.text.Length == 0)
			{
				return;
			}
			else
			{
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0:
			// Digits are added only while fewer than nine are entered.
			if (text.text.Length < 9)
			{
				text.text += "0";
			}
			break;
		case 1:
			if (text.text.Length < 9)
			{
				text.text += "1";
			}
			break;
		case 2:
			if (text.text.Length < 9)
			{
				text.text += "2";
			}
			break;
		case 3:
			if (text.text.Length < 9)
			{
				text.text += "3";
			}
			break;
		case 4:
			if (text.text.Length < 9)
			{
				text.text += "4";
			}
			break;
		case 5:
			if (text.text.Length < 9)
			{
				text.text += "5";
			}
			break;
		case 6:
			if (text.text.Length < 9)
			{
				text.text += "6";
			}
			break;
		case 7:
			if (text.text.Length < 9)
			{
				text.text += "7";
			}
			break;
		case 8:
			if (text.text.Length < 9)
			{
				text.text += "8";
			}
			break;
		case 9:
			if (text.text.Length < 9)
			{
				text.text += "9";
			}
			break;
		case 10:
			if (text.text == "27538")
			{
				state = 1;
				iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0.0f), 1.0f);
				// Hides the pad after 0.5 s, partway through the 1 s shrink.
				StartCoroutine(wait());
			}
			else
			{
				text.text = "";
			}
			break;
		}
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
