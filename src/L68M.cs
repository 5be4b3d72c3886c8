/*
 * Runs level 68, where boards are dragged onto their targets. Start fits the scene to the screen,
 * uncovers it and starts ads. Update then picks one mode per frame: menu open (play frozen), level
 * cleared (waiting for a tap on green), win check, or dragging. Clearing records progress in
 * levelData and PlayerPrefs, and each scene change goes through wait after the cover slides back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L68M : MonoBehaviour {
	
	private  float height;
	private  float width;
	/// <summary>
	/// Used as the 1-based level in scene and PlayerPrefs names, and minus one as the levelState
	/// index.
	/// </summary>
	private byte level;
	private  byte flag;
	private bool isSet;
	private bool isGuoguan;
	private bool isLock;
	private Vector3 wp;
	private Vector2 touchPos;
	private admob.Admob ad;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject[] boards;
	public GameObject[] points;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	// Use this for initialization
	void Start () {
		level = 68;
		height = Screen.height;
		width = Screen.width;
		// A 640-pixel-high screen gives a half-height of 3.2 units, so one world unit is 100
		// pixels.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1f);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1f);
		// Slides the cover off to the right over two seconds; later calls move it back to 0 one
		// second before a load.
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width+200f, height+200f);
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width-30f, 14f);
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_UNIT_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Keeps the banner up for about eight seconds, then drops it unless the menu is open.
		StartCoroutine (wait (4));
		ad = admob.Admob.Instance ();
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isSet) {
		}
		else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
						// Disabling the collider stops later frames of the same touch from
						// starting another load.
						green.GetComponent<CircleCollider2D> ().enabled = false;
						if (ad.isInterstitialReady ()) {
							ad.showInterstitial ();
						}
						iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
						StartCoroutine (wait (2));
				}
			}
		}
		else if (boards[0].GetComponent<L68_1>().State == 1 && boards[1].GetComponent<L68_2>().State == 1 && boards[2].GetComponent<L68_3>().State == 1  && boards[3].GetComponent<L68_4>().State == 1 && boards[4].GetComponent<L68_5>().State == 1 && boards[5].GetComponent<L68_6>().State == 1 && boards[6].GetComponent<L68_7>().State == 1) {
			GetComponent<AudioSource>().clip = ac[2];
			GetComponent<AudioSource>().Play();
			// For level 68, levelState[67] becomes 2 and is saved as Level_68; indexes 68 and 69
			// become 1 unless they are already 2.
			if(levelData.levelState[level-1] != 2){
				levelData.levelState[level-1] = 2;
				PlayerPrefs.SetInt("Level_"+level,2);
			}
			if(levelData.levelState[level] != 2){
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_"+(level+1),1);
			}
			if(levelData.levelState[level+1] != 2){
				levelData.levelState[level+1] = 1;
				PlayerPrefs.SetInt("Level_"+(level+2),1);
			}
			isGuoguan = true;
			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		else if (Input.touchCount == 1) {
			wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			touchPos = new Vector2 (wp.x, wp.y);
			if (!isLock) {
				// Picks the first board under the touch; the drag and release below run on the same
				// frame, so a one-frame tap lets go of it.
				for (byte i=0; i<boards.Length; i++) {
					if (boards [i].GetComponent<PolygonCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
						flag = i;
						isLock = true;
						break;
					}
				}
			}
			// The locked board follows the finger at z 0 even if the touch slides off it.
			if (isLock) {
				boards [flag].transform.position = new Vector3 (touchPos.x, touchPos.y, 0f);
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				isLock = false;
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
				admob.Admob.Instance ().removeBanner();
			}
		}
	}
	
	public void setButton() {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
			admob.Admob.Instance ().removeBanner();
		}
	}
	
	/// <summary>
	/// 1 replays this level, 2 goes to the next level and 3 to the menu. The banner is removed on
	/// every call, even when 2 is refused.
	/// </summary>
	public void menuButton(int num) {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch(num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		case 2:
			// A 0 at index level means the next level is closed, so the text shows for one second
			// instead.
			if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine(wait2(1));
				break;
			}
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		}
		admob.Admob.Instance ().removeBanner();
	}
	
	/// <summary>
	/// Plays the transition sound and waits one second for the cover before loading. Case 4 instead
	/// waits seven more seconds and leaves the banner up if the menu is open.
	/// </summary>
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			Application.LoadLevel("level_" + level);
			break;
		case 2:
			Application.LoadLevel("level_" + (level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance ().removeBanner();
			break;
		}
	}

	IEnumerator wait2(int num) {
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		}
	}
}
