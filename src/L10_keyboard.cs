/*
 * Number pad for the level 10 code: each key press calls key with a digit 0–9, -1 to delete or 10
 * to submit. The entry is shown in text and holds at most 8 digits. A matching submit sets State
 * to 1, which L10M polls, then shrinks the pad and hides it half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L10_keyboard : MonoBehaviour
{ 
	public GameObject numpad;
	public Text text;
	
	/// <summary>
	/// Becomes 1 on a correct submit; nothing shown here sets it back to 0.
	/// </summary>
	private byte state = 0;
	
	public byte State
	{
	 	get {return state;}	
	} 
	
	public void key(int num)
	{
		// The click sound plays on every key, including presses that are ignored because the entry
		// is full or empty.
		GetComponent<AudioSource>().Play();
		switch(num)
		{
			case -1:
				if(text.text.Length == 0)
				{}
				else
				{
					text.text = text.text.Remove(text.text.Length - 1);
				}
				break;	
			case 0:
				if(text.text.Length < 8)
				{
			    	text.text += "0";
				}
				break;
			case 1:
				if(text.text.Length < 8)
				{
			    	text.text += "1";
				}
				break;	
			case 2:
				if(text.text.Length < 8)
				{
			    	text.text += "2";
				}
				break;
			case 3:
				if(text.text.Length < 8)
				{
			    	text.text += "3";
				}
				break;
			case 4:
				if(text.text.Length < 8)
				{
			    	text.text += "4";
				}
				break;
			case 5:
				if(text.text.Length < 8)
				{
			    	text.text += "5";
				}
				break;
			case 6:
				if(text.text.Length < 8)
				{
			    	text.text += "6";
				}
				break;
			case 7:
				if(text.text.Length < 8)
				{
			    	text.text += "7";
				}
				break;
			case 8:
				if(text.text.Length < 8)
				{
			    	text.text += "8";
				}
				break;
			case 9:
				if(text.text.Length < 8)
				{
			    	text.text += "9";
				}
				break;
			case 10:
				// The entry must equal this exact string; any other submit clears the entry.
				if(text.text == "423547")
				{
					state = 1;
				    iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
					StartCoroutine(wait());
				}
				else
				{
					text.text = string.Empty;
				}
				break;
		}
	}
	
	IEnumerator wait()
	{
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive(false);  
	}
}
