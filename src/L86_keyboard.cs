/*
 * Builds a digit string of at most 10 characters in text: -1 deletes the last character, 0 to 9
 * append that digit, and 10 submits. A submit equal to "0536" sets State to 1, which L86M polls,
 * then shrinks and hides the numpad; any other submit clears the entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L86_keyboard : MonoBehaviour {

	public GameObject numpad;
	public Text text;

	byte state;

	public byte State{
		get{
			return state;
		}
	}

	public void key(int num){
		GetComponent<AudioSource> ().Play ();
		switch(num){
		case -1:
			// Deleting from an empty entry returns early and does nothing.
			if(text.text.Length==0){
				return;
			}else{
				text.text=text.text.Remove(text.text.Length-1);
			}
			break;
		case 0:
			if(text.text.Length<10){
				// Adding an int to a string appends its digits, so "12" becomes "120".
				text.text=text.text+0;
			}
			break;
		case 1:
			if(text.text.Length<10){
				text.text=text.text+1;
			}
			break;
		case 2:
			if(text.text.Length<10){
				text.text=text.text+2;
			}
			break;
		case 3:
			if(text.text.Length<10){
				text.text=text.text+3;
			}
			break;
		case 4:
			if(text.text.Length<10){
				text.text=text.text+4;
			}
			break;
		case 5:
			if(text.text.Length<10){
				text.text=text.text+5;
			}
			break;
		case 6:
			if(text.text.Length<10){
				text.text=text.text+6;
			}
			break;
		case 7:
			if(text.text.Length<10){
				text.text=text.text+7;
			}
			break;
		case 8:
			if(text.text.Length<10){
				text.text=text.text+8;
			}
			break;
		case 9:
			if(text.text.Length<10){
				text.text=text.text+9;
			}
			break;
		case 10:
			if(text.text=="0536"){
				// Nothing here sets state back to 0, so success is permanent for the scene.
				state=1;
				iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1);
				StartCoroutine(wait());
			}else{
				text.text=string.Empty;
			}
			break;
		}
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}

}
