/*
 * Builds an entry of up to eight digits in a Text field from numpad key presses and checks it on
 * submit. A match sets State to 1, which L20M polls to solve the level, and shrinks then hides the
 * numpad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L20_keyboard : MonoBehaviour {
	
	private byte state;
	public GameObject numpad;
	public Text text;

	public byte State{
		get{ 
			return state;
		}
	}

	//各个数字按键
	public void key(int num){
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		// -1 deletes the last digit and does nothing on empty text; 0 to 9 append a digit only
		// below eight characters; 10 submits.
		case -1:
			if(text.text.Length==0){

			}else{
				text.text=text.text.Remove(text.text.Length-1);
			}
			break;
		case 0:
			if(text.text.Length<8){
				text.text= text.text+0;
			}
			break;
		case 1:
			if(text.text.Length<8){
				text.text=text.text+1;
			}
			break;
		case 2:
			if(text.text.Length<8){
				text.text=text.text+2;
			}
			break;
		case 3:
			if(text.text.Length<8){
				text.text=text.text+3;
			}
			break;
		case 4:
			if(text.text.Length<8){
				text.text=text.text+4;
			}
			break;
		case 5:
			if(text.text.Length<8){
				text.text=text.text+5;
			}
			break;
		case 6:
			if(text.text.Length<8){
				text.text=text.text+6;
			}
			break;
		case 7:
			if(text.text.Length<8){
				text.text=text.text+7;
			}
			break;
		case 8:
			if(text.text.Length<8){
				text.text=text.text+8;
			}
			break;
		case 9:
			if(text.text.Length<8){
				text.text=text.text+9;
			}
			break;
		case 10:
			if(text.text=="53249"){
				state=1;
				iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);
				StartCoroutine(wait());
			}else{
				// A wrong code clears the entry so the next attempt starts empty.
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
