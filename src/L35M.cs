/*
 * Runs level 35, where the player drags six body pieces. Each piece's script sets State to 1 while
 * its trigger overlaps its named partner. When all six report 1 in the same frame, Update plays
 * the win sound, saves unlock progress, tweens the pieces to their bodybase spots and arms green;
 * a tap on green loads the next level. isSet pauses dragging while the settings menu is open, and
 * the wait coroutine handles scene loads and the banner timeout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L35M : MonoBehaviour {
	private float height, width;
	/// <summary>
	/// flag is the index in body of the piece being dragged. It is only meaningful while isLock is
	/// true.
	/// </summary>
	byte level, flag;
	bool isSet, isGuoguan, isLock;
	private Vector3 wp;
	private Vector2 touchPos;
	public AudioClip[] ac = new AudioClip[3];
	public Camera mainCamera;
	public GameObject backGround, transition, green;
	/// <summary>
	/// body and bodybase are matched by index. body must hold, in order, the pieces carrying
	/// L35_headl, L35_hand1, L35_hand2, L35_headr, L35_hand3 and L35_hand4.
	/// </summary>
	public GameObject[] body, bodybase;
	public GameObject menuBack;
	public GameObject menu, UIbar, set_button;
	
	public Text text;
	
	// Use this for initialization
	void Start () {
		level = 35;
		height = Screen.height;
		width = Screen.width;
		// Half the view height in world units: 1280 pixels gives 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		
		iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2.0f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2 (width + 200, + height + 200);
		menu.transform.position = new Vector3 (- width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2 (width - 30, 14);
		
		Admob.Instance().initAdmob ("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		// wait(4) drops the banner about 8 s later, unless the menu is open then.
		StartCoroutine (wait (4));
	}
	
	// Update is called once per frame
	void Update () {
		if (isSet) {
		}
		else if(isGuoguan) {
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					// Once green's collider is disabled, later taps miss it, so the scene load
					// starts once only.
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
					StartCoroutine (wait (2));
				}
			}
		}
		else if(body[0].GetComponent<L35_headl>().State == 1 && body[1].GetComponent<L35_hand1>().State == 1 && 
		   body[2].GetComponent<L35_hand2>().State == 1 && body[3].GetComponent<L35_headr>().State == 1 && 
		   body[4].GetComponent<L35_hand3>().State == 1 && body[5].GetComponent<L35_hand4>().State == 1) {
			// Every piece is at its partner. This branch runs once, because isGuoguan is set at
			// its end.
			GetComponent<AudioSource>().clip = ac[2];
			GetComponent<AudioSource>().Play();
			
			// With 35, indices 34 to 36 map to the keys Level_35 to Level_37: this level is marked
			// cleared and the next two are unlocked unless already cleared.
			if(levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			if(levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level+1), 1);
			}
			if(levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level+2), 1);
			}
			
			// Tweens each piece onto its bodybase position over 1 s. States may fall back to 0 as
			// triggers separate, but isGuoguan already stops any further check.
			for(byte i=0; i<body.Length; i++) {
				iTween.MoveTo(body[i], bodybase[i].transform.position, 1);
			}
			isGuoguan = true;
			// Green becomes tappable now; wait2(2) sets its sprite to sorting order 0 after 1 s.
			green.GetComponent<CircleCollider2D>().enabled = true;
			StartCoroutine (wait2 (2));
		}
		else {
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// The first piece hit by the touch is locked as flag and follows the finger until
				// release, which is checked on the grab frame too.
				if(isLock == false) {
					for(byte i=0; i<body.Length; i++) {
						if(body[i].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
							flag = i;
							isLock = true;
							break;
						}
					}
				} if(isLock == true) {
					body[flag].transform.position = new Vector3(touchPos.x, touchPos.y, 0);
				} if(Input.GetTouch(0).phase == TouchPhase.Ended) {
					isLock = false;
				}
			}
		}
		
		// The back key toggles the menu like setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(isSet == false) {
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo(menu, new Vector3(- width / 50, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, - 90), 1);
				Admob.Instance().removeBanner();
			}
		}
	}

	/// <summary>
	/// Toggles the menu: it slides between x = -width / 50 and 0, and the banner shows only while
	/// the menu is open.
	/// </summary>
	public void setButton() {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(isSet == false) {
			isSet = true;
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo(menu, new Vector3(- width / 50, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, - 90), 1);
			Admob.Instance().removeBanner();
		}
	}
	
	/// <summary>
	/// 1 restarts, 2 goes to the next level and 3 opens the menu scene, each after covering the
	/// screen. The banner is removed for any num.
	/// </summary>
	public void menuButton(int num) {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		
		switch (num) {
		case 1:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
			StartCoroutine (wait (num));
			break;
		case 2:
			// levelState[level] is level 36; if it is 0, the hint text shows for 1 s instead of
			// loading.
			if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine (wait2 (1));
			}
			else{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine (wait (num));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
			StartCoroutine (wait (num));
			break;
		}
		Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// Plays the transition sound and waits 1 s before loading. For num 4 it waits 7 s more, then
	/// drops the banner unless the menu is open.
	/// </summary>
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		
		yield return new WaitForSeconds (1);
		switch(num) {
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
			if(!isSet) Admob.Instance().removeBanner();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Waits 1 s for any num; then 1 hides the hint text and 2 brings green to sorting order 0.
	/// </summary>
	IEnumerator wait2(int num) {
		yield return new WaitForSeconds (1);
		switch(num) {
		case 1:
			text.enabled = false;
			break;
		case 2:
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			break;
		default:
			break;
		}
	}
}
