/*
 * Runs a switch-and-button level with the same screen fitting, banner timing and settings menu as
 * the other level scripts. swButton toggles sw, and a touch on button's box collider counts only
 * while sw is 0. That touch completes the level: it saves progress to levelData and PlayerPrefs
 * and reveals power. A tap on green then slides the transition back and loads the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L61M : MonoBehaviour {
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject lo;
	public GameObject ll;
	public GameObject button;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	/// <summary>
	/// Starts at 1, so button taps are ignored until swButton has been pressed once; 0 means lo, ll
	/// and button were last set active.
	/// </summary>
	byte sw = 1;

	float height, width;
	byte level;
	bool isSet, isGuoguan;
	Vector3 wp;
	Vector2 touchPos;

	void Start () {
		level = 61;
		
		height = Screen.height;
		width = Screen.width;
		
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		// On a 1080-pixel-wide screen the panel tweens to x = 13.5 over 2 s, and the menu starts
		// at x = -21.6.
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2f);
		menuBack.GetComponent <RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		
		Admob.Instance ().initAdmob ("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID","ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
		Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	void Update () {
		// After completion only the green tap is handled, and the button branch below is skipped.
		if (!isSet && isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);

				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					StartCoroutine (wait (2));
				}
			}
		} else if (!isSet) {
			if (sw == 0) {
				if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
				
					if (button.GetComponent<BoxCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
						// Together with isGuoguan, disabling the collider keeps the completion
						// from repeating.
						button.GetComponent<BoxCollider2D> ().enabled = false;
						transform.GetComponent<AudioSource> ().clip = ac [2];
						transform.GetComponent<AudioSource> ().Play ();
						
						// For level 61 this writes index 60 as Level_61 = 2. Unless they are
						// already 2, indexes 61 and 62 become 1 under Level_62 and Level_63.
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
					
						isGuoguan = true;
						power.SetActive (true);
						green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
					}
				}
			}
		}

		// Escape and setButton both toggle isSet, slide the menu in or back to -width / 50, turn
		// set_button by 90 or -90 degrees, and show or remove the banner.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				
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
			
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
			Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
			Admob.Instance ().removeBanner ();
		}
	}
	
	public void menuButton (int num) {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch (num) {
			case 1:
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (num));
				break;
			case 2:
				// The next level's entry is levelState[level]; while it is 0, the text shows for 1
				// s instead of a load.
				if (levelData.levelState [level] == 0) {
					text.enabled = true;
					StartCoroutine (wait2 ());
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
	/// Each press flips sw and sets lo, ll and button active or inactive as a group.
	/// </summary>
	public void swButton () {
		transform.GetComponent<AudioSource>().clip = ac [1];
		transform.GetComponent<AudioSource>().Play ();

		if (sw == 0) {
			sw = 1;
			lo.SetActive (false);
			ll.SetActive (false);
			button.SetActive (false);
		} else {
			sw = 0;
			lo.SetActive (true);
			ll.SetActive (true);
			button.SetActive (true);
		}
	}
	
	/// <summary>
	/// ac[0] plays for every num; case 4, started in Start, removes the banner 8 s in unless the
	/// menu is open.
	/// </summary>
	IEnumerator wait (int num) {
		transform.GetComponent<AudioSource>().clip = ac [0];
		transform.GetComponent<AudioSource>().Play ();
		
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
	
	/// <summary>
	/// Hides the locked-level text 1 s after menuButton(2) showed it.
	/// </summary>
	IEnumerator wait2 () {
		yield return new WaitForSeconds(1f);
		text.enabled = false;
	}
}
