/*
 * Builds an entry of up to eight digits from keypad presses and compares it with a fixed code on
 * submit. key plays its sound on every press; -1 deletes the last digit, 0 to 9 append one, and 10
 * submits. A match sets state to 1, which L27M reads, then shrinks numpad and hides it after half
 * a second. Any other entry is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class L27_keyboard : MonoBehaviour {
	public GameObject numpad;
	private byte state = 0;
	public byte State {
		get{
			return state;
		}
	}
	public Text text;
	public void key(int num){
		GetComponent<AudioSource>().Play();
		switch(num){
		case -1:
			if(text.text.Length == 0){
				return;
			}else{
				text.text = text.text.Remove(text.text.Length-1);
			}
			break;
		case 0:
			// With eight digits already shown, a ninth press only plays the sound.
			if(text.text.Length < 8){
				text.text = text.text+'0';
			}
			break;
		case 1:
			if(text.text.Length < 8){
				text.text = text.text+'1';
			}
			break;
		case 2:
			if(text.text.Length < 8){
				text.text = text.text+'2';
			}
			break;
		case 3:
			if(text.text.Length < 8){
				text.text = text.text+'3';
			}
			break;
		case 4:
			if(text.text.Length < 8){
				text.text = text.text+'4';
			}
			break;
		case 5:
			if(text.text.Length < 8){
				text.text = text.text+'5';
			}
			break;
		case 6:
			if(text.text.Length < 8){
				text.text = text.text+'6';
			}
			break;
		case 7:
			if(text.text.Length < 8){
				text.text = text.text+'7';
			}
			break;
		case 8:
			if(text.text.Length < 8){
				text.text = text.text+'8';
			}
			break;
		case 9:
			if(text.text.Length < 8){
				text.text = text.text+'9';
			}
			break;
		case 10:
			// Once state is set to 1, no code here sets it back to 0.
			switch(text.text){
			case "4284":
				state = 1;
				iTween.ScaleTo(numpad,new Vector3(0.1f, 0.1f,0), 1f);
				StartCoroutine(wait());
				break;
			default:
				text.text = string.Empty;
				break;
			}
			break;
		}
	}
	private IEnumerator wait(){
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
