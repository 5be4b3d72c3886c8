/*
 * Runs one puzzle level: it sizes the camera and scene to the screen, shows a banner ad and lets
 * the player open a numpad whose keyboard script reports a solved code. Update polls that
 * keyboard's State. Once State reads 1, the level is marked cleared in levelData and PlayerPrefs
 * and the power object appears. After that, a touch on the green collider slides the transition in
 * and loads the next scene through wait. The settings menu, toggled by setButton or Escape,
 * freezes the touch and polling logic while it is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L97M : MonoBehaviour {

	private float height;
	private float width;

	private bool isSet;
	/// <summary>
	/// Set once the code is accepted; from then on Update waits for the green touch instead of
	/// polling the keyboard again.
	/// </summary>
	private bool isGuoguan;

	private byte level;
	/// <summary>
	/// Numpad toggle used by keyButton and wait2: 0 means closed, 1 means open.
	/// </summary>
	private byte i;

	private Vector3 wp;
	private Vector2 touchPos;

	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3];
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject numpad;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;

	void Start(){
		level = 97;
		height = Screen.height;
		width = Screen.width;
		// Orthographic size follows the pixel height, e.g. a 640 px screen gives 3.2 world units.
		mainCamera.orthographicSize = height*0.005f;
		// The divisors treat 384 by 640 as scale 1, so a 768-wide screen doubles the width.
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_UNIT_ID",
			"ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Case 4 of wait hides this start-up banner about eight seconds later unless the menu is
		// open by then.
		StartCoroutine (wait (4));
	}

	void Update () {
	
		// While the menu is open no touch or puzzle logic runs; the Escape handling below still
		// does.
		if (isSet) {
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent <CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					// Disabling the collider lets the touch fire only once, so the slide and scene
					// load are not restarted on later frames.
					green.GetComponent <CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		} else if (numpad.GetComponent<L97_keyboard> ().State == 1) {
			transform.GetComponent <AudioSource> ().clip = ac [2];
			transform.GetComponent <AudioSource> ().Play ();
			// levelState is zero-based: index level-1 is this level (key Level_97) and index level
			// is the next one. A state already at 2 is never lowered.
			if (levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			if (levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
			}
			if (levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
			}
			isGuoguan = true;
			// Resets the numpad toggle to closed.
			i = 0;
			power.SetActive (true);
		}

		// Escape does the same as setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				// The key button is locked while the menu is open, so the numpad cannot be toggled
				// behind it.
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				key_button.interactable = true;
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}

	public void setButton(){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		if (!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			key_button.interactable = true;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	public void keyButton(){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		// Reopening during the 0.5 s shrink sets i back to 1, so wait2 then leaves the numpad
		// active.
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

	public void menuButton(int num){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		case 2:
			// The next level loads only when its state, at zero-based index level, is not 0;
			// otherwise text shows for one second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 (1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
				StartCoroutine (wait (num));
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		}
		admob.Admob.Instance ().removeBanner ();
	}

	/// <summary>
	/// Plays the transition sound and waits a second for the slide, then acts on num: 1 reloads, 2
	/// loads the next level, 3 loads the menu, 4 waits seven more seconds and drops the banner.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent <AudioSource> ().clip = ac [0];
		transform.GetComponent <AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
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
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	IEnumerator wait2(int num){
		if (num == 1) {
			yield return new WaitForSeconds (1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds (0.5f);
			// Checks i again so that a numpad reopened during the wait stays visible.
			if (i == 0) numpad.SetActive (false);
		}
	}
}
