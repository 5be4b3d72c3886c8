/*
 * Builds a digit string in `text` for the level keypad. Keys 0–9 append that digit, -1 deletes the
 * last character, and 10 clears the text. When key 10 is pressed on empty text, State becomes 1
 * and the pad shrinks and hides; L100M polls State for this.
 */
using UnityEngine;
using System.Collections;

public class L100_keyboard : MonoBehaviour {

	public GameObject numpad;
	public UnityEngine.UI.Text text;
	private byte state = 0;
	
	public byte State{
		get{
			return state;
		}
	}
	
	public void key(int num){
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		
		// Backspace on empty text does nothing.
		case -1 : 
			if(text.text.Length == 0){
				
			}
			else{
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0 : 
			// Input is capped at nine characters, so a tenth digit is ignored.
			if(text.text.Length < 9){
				text.text = text.text + 0;
			}
			break;
		case 1 : 
			if(text.text.Length < 9){
				text.text = text.text + 1;
			}
			break;
		case 2 : 
			if(text.text.Length < 9){
				text.text = text.text + 2;
			}
			break;
		case 3 : 
			if(text.text.Length < 9){
				text.text = text.text + 3;
			}
			break;
		case 4 : 
			if(text.text.Length < 9){
				text.text = text.text + 4;
			}
			break;
		case 5 : 
			if(text.text.Length < 9){
				text.text = text.text + 5;
			}
			break;
		case 6 : 
			if(text.text.Length < 9){
				text.text = text.text + 6;
			}
			break;
		case 7 : 
			if(text.text.Length < 9){
				text.text = text.text + 7;
			}
			break;
		case 8 : 
			if(text.text.Length < 9){
				text.text = text.text + 8;
			}
			break;
		case 9 : 
			if(text.text.Length < 9){
				text.text = text.text + 9;
			}
			break;
		// Entered text takes two presses of this key: the first clears it, the second confirms.
		case 10 : 
			if(text.text == string.Empty){
				state = 1;
				iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
				StartCoroutine(wait());
			}
			else{
				text.text = string.Empty;
			}	
			break;
		}
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
