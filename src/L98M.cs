/*
 * Runs a level solved by a seven-press pattern on two inputs: mosKey counts presses that land in
 * the expected positions and resets on any miss. Update watches for that count to reach 7, then
 * records the clear through wait2 after a second and waits for a touch on the green collider. That
 * touch shows an interstitial ad if one is loaded and loads the next scene through wait. Screen
 * sizing, the banner and the settings menu work as in the other level scripts, with the menu
 * freezing the touch logic while it is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L98M : MonoBehaviour {

	private float height;
	private float width;

	private byte level;
	/// <summary>
	/// Position of the current press in the pattern, counted from 1 after the increment.
	/// </summary>
	private byte clickNum;
	/// <summary>
	/// Number of consecutive correct presses; 7 means the pattern is complete.
	/// </summary>
	private byte flag;

	private bool isSet;
	private bool isGuoguan;

	private Vector3 wp;
	private Vector2 touchPos;
	/// <summary>
	/// Cached in Start for the interstitial load and show.
	/// </summary>
	private admob.Admob ad;

	public Camera mainCamera;

	public AudioClip[] ac = new AudioClip[5];
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;

	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;

	public Text text;

	void Start(){
		level = 98;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height*0.005f;
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_UNIT_ID",
			"ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait(4));
		ad = admob.Admob.Instance ();
		// Loads an interstitial only if none is ready yet; the green touch shows one only if it is
		// ready and otherwise just moves on.
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}

	void Update(){

		if (isSet) {
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent <CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent <CircleCollider2D> ().enabled = false;
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		} else if (flag == 7) {
			isGuoguan = true;
			StartCoroutine (wait2 (2));
		}
		// Escape does the same as setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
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
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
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
			// otherwise the text shows for a second.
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
	/// Input 1 is expected at presses 1, 4, 5 and 7 and input 2 at presses 2, 3 and 6, so only the
	/// order 1,2,2,1,1,2,1 reaches flag 7. A wrong press, e.g. input 1 as the second press, zeroes
	/// both counters, and that press does not count toward a new try.
	/// </summary>
	public void mosKey(int num){
		switch (num) {
		case 1:
			transform.GetComponent <AudioSource> ().clip = ac [3];
			transform.GetComponent <AudioSource> ().Play ();
			clickNum += 1;
			if (clickNum == 1 || clickNum == 4 || clickNum == 5 || clickNum == 7) {
				flag += 1;
			} else {
				flag = 0;
				clickNum = 0;
			}
			break;
		case 2:
			transform.GetComponent <AudioSource> ().clip = ac [4];
			transform.GetComponent <AudioSource> ().Play ();
			clickNum += 1;
			if (clickNum == 2 || clickNum == 3 || clickNum == 6) {
				flag += 1;
			} else {
				flag = 0;
				clickNum = 0;
			}
			break;
		}
	}

	/// <summary>
	/// Plays the transition sound and waits a second for the slide, then acts on num: 1 reloads, 2
	/// loads the next level, 3 loads the menu, 4 waits seven more seconds and drops the banner
	/// unless the menu is open.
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

	/// <summary>
	/// Case 1 hides the locked-level text. Case 2 plays the clear sound and records this level as 2
	/// and the next two as 1, at zero-based indexes 97, 98 and 99, unless they are already 2. It
	/// then sets the green sprite's sorting order to 0.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		case 2:
			transform.GetComponent <AudioSource> ().clip = ac [2];
			transform.GetComponent <AudioSource> ().Play ();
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
			green.GetComponent <SpriteRenderer> ().sortingOrder = 0;
			break;
		}
	}
}
