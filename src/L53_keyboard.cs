/*
 * Handles the level 53 keypad. key edits a display string of at most ten digits and, on the enter
 * key, compares it with a fixed code. A match sets state to 1, which L53M reads through State each
 * frame, and shrinks and hides numpad; a mismatch clears the entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L53_keyboard : MonoBehaviour 
{
	//属性
	byte state=0;
	public GameObject numpad;
	//参数
	public Text text;
	
	public byte State
	{
		get{return state;}
	}

	/// <summary>
	/// num -1 deletes the last digit, 0 to 9 append that digit and 10 checks the entry. The click
	/// plays even when a press changes nothing.
	/// </summary>
	public void key (int num)
	{
		GetComponent<AudioSource>().Play();
		switch(num)
		{
			case -1:
				if(text.text.Length==0){}else{text.text=text.text.Remove(text.text.Length-1);}
				break;
			case 0:
				// Adding an int to a string appends its digits, so "12" plus 3 gives "123".
				if(text.text.Length<10){text.text=text.text+0;}
				break;
			case 1:
				if(text.text.Length<10){text.text=text.text+1;}
				break;
			case 2:
				if(text.text.Length<10){text.text=text.text+2;}
				break;
			case 3:
				if(text.text.Length<10){text.text=text.text+3;}
				break;
			case 4:
				if(text.text.Length<10){text.text=text.text+4;}
				break;
			case 5:
				if(text.text.Length<10){text.text=text.text+5;}
				break;
			case 6:
				if(text.text.Length<10){text.text=text.text+6;}
				break;
			case 7:
				if(text.text.Length<10){text.text=text.text+7;}
				break;
			case 8:
				if(text.text.Length<10){text.text=text.text+8;}
				break;
			case 9:
				if(text.text.Length<10){text.text=text.text+9;}
				break;
			case 10:
				if(text.text=="27459")
				{
					// Nothing here sets state back to 0.
					state=1;
					iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);	
					StartCoroutine(wait());

				}
				else
				{
					text.text=string.Empty;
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
