/*
 * Handles the level 12 numpad: digit keys build an entry of up to 11 characters, -1 deletes the
 * last one, and 10 checks the entry against a fixed string. A match saves progress and swaps the
 * background sprite, whose name L12M.Update checks before letting the player leave, then shrinks
 * and hides the numpad. A mismatch clears the entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L12_keyboard : MonoBehaviour {

	public GameObject numpad;
	public GameObject logo;
	public GameObject background;
	public Sprite sprite;
	public Text text;
	public Button button;

	private byte level;

	public AudioClip[] ac = new AudioClip[2];

	// Use this for initialization
	void Start () {
		level = 12;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void key(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();

        switch (num) {
		case -1:
			if (text.text.Length == 0) {
				return;
			} else {
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0:
			if(text.text.Length < 11) {
				// Adding an int to a string appends its digits, so "12" + 0 becomes "120".
				text.text = text.text + 0;
			}
			break;
		case 1:
			if(text.text.Length < 11) {
				text.text = text.text + 1;
			}
			break;
		case 2:
			if(text.text.Length < 11) {
				text.text = text.text + 2;
			}
			break;
		case 3:
			if(text.text.Length < 11) {
				text.text = text.text + 3;
			}
			break;
		case 4:
			if(text.text.Length < 11) {
				text.text = text.text + 4;
			}
			break;
		case 5:
			if(text.text.Length < 11) {
				text.text = text.text + 5;
			}
			break;
		case 6:
			if(text.text.Length < 11) {
				text.text = text.text + 6;
			}
			break;
		case 7:
			if(text.text.Length < 11) {
				text.text = text.text + 7;
			}
			break;
		case 8:
			if(text.text.Length < 11) {
				text.text = text.text + 8;
			}
			break;
		case 9:
			if(text.text.Length < 11) {
				text.text = text.text + 9;
			}
			break;
		case 10:
			if (text.text == "13000000000") {
                // The success sound replaces the key click that started above.
                transform.GetComponent<AudioSource>().clip = ac[1];
                transform.GetComponent<AudioSource>().Play();

                // Index level-1 pairs with PlayerPrefs key "Level_" + level. So index 11 and
                // Level_12 become 2, and indexes 12 and 13 (Level_13, Level_14) become 1 unless
                // already 2.
                if (levelData.levelState[level-1] != 2) {
					levelData.levelState [level-1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				if (levelData.levelState[level] != 2  ) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level+1), 1);
				}
				if (levelData.levelState[level+1] != 2 ) {
					levelData.levelState [level+1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level+2), 1);
				}

				button.interactable = false;
				background.GetComponent<SpriteRenderer> ().sprite = sprite;
				Destroy(logo);
				// The numpad shrinks over one second, while wait deactivates it after 0.5 s.
				iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0f), 1f);
				StartCoroutine (wait ());
			} else {
				text.text = string.Empty;
			}
			break;
		default:
			break;
		}

	}

	IEnumerator wait () {
		yield return new WaitForSeconds (0.5f);
		numpad.SetActive (false);
	}
}
