/*
 * Runs one keypad puzzle level. It fits the camera, background, transition panel, menu and UI bar
 * to the screen and shows a banner ad. Each frame it polls the numpad's L59_keyboard until that
 * reports State 1. Solving saves progress, swaps nums for power and lets a tap on green slide the
 * transition back and load the next level. While isSet is true, the settings menu is out and no
 * touch or keypad input is handled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L59M : MonoBehaviour {
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject nums;
	public GameObject numpad;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	/// <summary>
	/// Numpad open flag: 1 open, 0 closed. wait2 reads it before hiding the numpad.
	/// </summary>
	byte i;
	byte level;
	float height, width;

	/// <summary>
	/// isGuoguan becomes true once the puzzle is solved; isSet is true while the settings menu is
	/// out.
	/// </summary>
	bool isGuoguan, isSet;
	Vector3 wp;
	Vector2 touchPos;

	void Start () {
		level = 59;
		
		height = Screen.height;
		width = Screen.width;
		
		// At 0.005 per pixel, a 640-pixel-high screen gets size 3.2, a view 6.4 units tall, so one
		// unit spans 100 pixels; the 384 by 640 divisors give scale 1 on a 384 by 640 screen.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2f);
		menuBack.GetComponent <RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		
		Admob.Instance ().initAdmob ("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID","ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
		Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		// wait(4) keeps the start banner for 1 s plus 7 s, then removes it unless the menu is
		// open.
		StartCoroutine (wait (4));
	}

	void Update () {
		if (!isSet && isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);

				// Disabling the collider stops a held touch from starting the scene load again on
				// later frames.
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					StartCoroutine (wait (2));
				}
			}
		} else if (!isSet) {
			// Runs only before the solve; once isGuoguan is set the first branch takes over, so
			// this block runs once.
			if (numpad.GetComponent<L59_keyboard> ().State == 1) {
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();
				isGuoguan = true;
				key_button.interactable = false;
				
				// levelState is zero-based while the PlayerPrefs keys are one-based. For level 59,
				// index 58 becomes 2 under Level_59, and indexes 59 and 60 become 1 under Level_60
				// and Level_61 unless already 2.
				if (levelData.levelState [level - 1] != 2) {
					levelData.levelState [level - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				
				if (levelData.levelState [level + 0] != 2) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
				}
				
				if (levelData.levelState [level + 1] != 2) {
					levelData.levelState [level + 1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
				}
				
				nums.SetActive (false);
				power.SetActive (true);
				green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				// The keypad button comes back only if the puzzle is still unsolved.
				key_button.interactable = !isGuoguan;
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
				Admob.Instance ().removeBanner ();
			}
		}
	}

	public void setButton () {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		
		if (!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
			Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
			Admob.Instance ().removeBanner ();
		}
	}
	
	public void keyButton () {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		
		// Opening activates the numpad before scaling it up; closing scales it to 0.1 and leaves
		// deactivation to wait2.
		if (i == 0) {
			i = 1;
			
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1);
			numpad.SetActive (true);
		} else {
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
			StartCoroutine (wait2 (2));
		}
	}
	
	/// <summary>
	/// num 1 reloads this level and 3 returns to the menu. num 2 loads the next level only if its
	/// levelState entry is nonzero; otherwise it shows text for 1 s. The banner is removed in every
	/// case.
	/// </summary>
	public void menuButton (int num) {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch (num) {
			case 1:
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (num));
				break;
			case 2:
				if (levelData.levelState [level] == 0) {
					text.enabled = true;
					StartCoroutine (wait2 (1));
				} else {
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					StartCoroutine (wait (num));
				}
				break;
			case 3:
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (num));
				break;
		}
		Admob.Instance ().removeBanner ();
	}
	
	/// <summary>
	/// Plays ac[0] for every num, then loads the chosen scene after 1 s; num 4 loads nothing and
	/// only ends the start banner.
	/// </summary>
	IEnumerator wait (int num) {
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();
		
		yield return new WaitForSeconds(1f);

		switch (num) {
			case 1:
				Application.LoadLevel ("level_" + level);
				break;
			case 2:
				Application.LoadLevel ("level_" + (level + 1));
				break;
			case 3:
				Application.LoadLevel ("menu");
				break;
			case 4:
				yield return new WaitForSeconds(7f);
				if (!isSet) Admob.Instance ().removeBanner ();
				break;
		}
	}
	
	IEnumerator wait2 (int num) {
		if (num == 1) {
			yield return new WaitForSeconds(1f);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds(0.5f);
			// Checks i again so that reopening the numpad within the 0.5 s does not hide it.
			if (i == 0) numpad.SetActive (false);
		}
	}
}
