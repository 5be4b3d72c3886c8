/*
 * Collects the code typed on the level 64 number pad into text and checks it: key is called with a
 * digit 0 to 9, -1 for delete or 10 for submit, and a match with the fixed string sets State to 1,
 * which L64M polls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L64_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	private byte state;

	public byte State {
		get {return state;}
	}

	public void key(int num) {
		transform.GetComponent<AudioSource>().Play();
		switch (num){
			case -1:{
				// Delete on an empty field returns before Remove, which would fail for index -1.
				if(text.text.Length == 0)
					return;
				text.text = text.text.Remove(text.text.Length - 1);
				break;
			}
			case 0:{
				// Appending an int concatenates its digit; input stops at 9 characters.
				if(text.text.Length < 9)
					text.text = text.text + 0;
				break;
			}
			case 1:{
				if(text.text.Length < 9)
					text.text = text.text + 1;
				break;
			}
			case 2:{
				if(text.text.Length < 9)
					text.text = text.text + 2;
				break;
			}
			case 3:{
				if(text.text.Length < 9)
					text.text = text.text + 3;
				break;
			}
			case 4:{
				if(text.text.Length < 9)
					text.text = text.text + 4;
				break;
			}
			case 5:{
				if(text.text.Length < 9)
					text.text = text.text + 5;
				break;
			}
			case 6:{
				if(text.text.Length < 9)
					text.text = text.text + 6;
				break;
			}
			case 7:{
				if(text.text.Length < 9)
					text.text = text.text + 7;
				break;
			}
			case 8:{
				if(text.text.Length < 9)
					text.text = text.text + 8;
				break;
			}
			case 9:{
				if(text.text.Length < 9)
					text.text = text.text + 9;
				break;
			}
			case 10:{
				if(text.text == "643508") {
					state = 1;
					iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1f);
					StartCoroutine(wait());
				}
				else
					text.text = string.Empty;
				break;
			}
		}
	}

	IEnumerator wait() {
		yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
