/*
 * L30_keyboard turns numpad presses into text of up to ten digits: -1 deletes the last character,
 * 0 to 9 append that digit, and 10 submits. A submission equal to "921863" sets State to 1, which
 * L30M polls to clear the level, then shrinks the numpad and deactivates it after half a second;
 * any other submission empties the text. State has no setter, so once 1 it stays 1 for this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L30_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	byte state;

	public byte State{
		get{return state;}
	}

	/****虚拟键盘按键功能(num)****/
	public void key(int num){
		transform.GetComponent<AudioSource>().Play();	//click play

		switch(num){
		case -1:
			//退格操作
			if(text.text.Length==0){}else{
				text.text=text.text.Remove(text.text.Length-1);
			}
			break;
		case 0:	
			// Adding the int to the string appends its digit; the length check caps the entry at
			// ten characters.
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
			//跳转操作
			if(text.text=="921863"){
				state=1;
				iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1);
				StartCoroutine("wait");
			}
			else{
				// A wrong code clears the whole entry and state stays 0.
				text.text=string.Empty;
			}
			break;
		}
	}

	IEnumerator wait(){
		// Half a second lets most of the one-second shrink show before the numpad is hidden.
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
