/*
 * Runs level 34, where the player solves three pieces: tapping flips number2, holding spins
 * number4 and tilting the device slides number6. Each piece's own script sets State to 1 through
 * its collider triggers. Update polls those flags; once all three are 1 it plays the win sound,
 * saves unlock progress and waits for a tap on green to load the next level. A settings menu,
 * toggled by Escape or setButton, pauses the puzzle through isSet, and the wait coroutine ends
 * scene changes and times out the opening banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L34M : MonoBehaviour {
	private float height, width;
	/// <summary>
	/// isSet is true while the settings menu is open. isGuoguan is true once the puzzle is solved,
	/// so the win branch in Update runs on one frame only.
	/// </summary>
	bool isSet, isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	Vector3 dir;
	/// <summary>
	/// With 34, levelData.levelState indices 33 to 35 map to the PlayerPrefs keys Level_34 to
	/// Level_36.
	/// </summary>
	byte level;
	
	public AudioClip[] ac = new AudioClip[3];
	private Admob ad;
	public Camera mainCamera;
	public GameObject backGround, transition, green;
	public GameObject number2, number4, number6;
	public GameObject menuBack;
	public GameObject menu, UIbar, set_button;
	public Text text;
	
	void Awake() {
		// Zero gravity for the whole 2D physics world, so nothing falls; pieces move only by code.
		Physics2D.gravity = new Vector2 (0, 0);
	}

	// Use this for initialization
	void Start () {
		level = 34;
		height = Screen.height;
		width = Screen.width;
		// Orthographic size is half the view height in world units: a 1280-pixel-tall screen gives
		// 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		
		
		// Stretches art sized for 384 x 640 to the screen; at 720 x 1280 the scale is (1.875, 2,
		// 1).
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		
		// Slides the cover off to x = width / 80 (9 on a 720-wide screen) over 2 s. Moving it back
		// to 0 covers the screen before each scene change.
		iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2.0f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2 (width + 200, + height + 200);
		// Hides the menu at x = -width / 50 (-14.4 on a 720-wide screen).
		menu.transform.position = new Vector3 (- width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2 (width - 30, 14);
		
		
		Admob.Instance().initAdmob ("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		
		// wait(4) removes the banner after about 8 s, unless the menu is open then.
		StartCoroutine (wait (4));
		
		ad = Admob.Instance();
		if (!ad.isInterstitialReady())
		{
			ad.loadInterstitial();
		}
	}


	void Update () {
		// While the menu is open, this empty branch skips all puzzle input; only the Escape check
		// below runs.
		if (isSet) {
		} else if(isGuoguan){
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					// Once the collider is disabled, OverlapPoint no longer returns it, so the ad,
					// tween and load start once only.
					green.GetComponent<CircleCollider2D>().enabled = false;
					
					if (ad.isInterstitialReady()) {
						ad.showInterstitial();
					}
					
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
					StartCoroutine (wait (2));
				}
			}
		}
		else if(number2.GetComponent<L34_2>().State == 1 && number4.GetComponent<L34_4>().State == 1 && number6.GetComponent<L34_6>().State == 1) {
			isGuoguan = true;
			GetComponent<AudioSource>().clip = ac [2];
			GetComponent<AudioSource>().Play();
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			// Marks this level cleared (2) and unlocks the next two (1) unless they are already
			// cleared.
			if(levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			if(levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
			}
			if(levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
			}
		}
		else {
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// The piece turns 180 degrees about Y once, on the frame a touch over it ends.
				if(number2.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					if(Input.GetTouch(0).phase == TouchPhase.Ended) {
						number2.transform.Rotate(0, -180, 0);
					}
				}
				// Holding spins number4 clockwise at 40 degrees per second and starts a looping
				// sound. Moving the finger stops the sound, and lifting it also turns looping off.
				if(number4.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					if(GetComponent<AudioSource>().isPlaying == false)
					{
						GetComponent<AudioSource>().clip = ac[3];
						GetComponent<AudioSource>().loop = true;
						GetComponent<AudioSource>().Play();
					}
					number4.transform.Rotate (new Vector3(0, 0, -40 * Time.deltaTime));
					if(Input.GetTouch(0).phase == TouchPhase.Moved){
						GetComponent<AudioSource>().Stop();
					}
					if(Input.GetTouch(0).phase == TouchPhase.Ended) {
						GetComponent<AudioSource>().Stop();
						GetComponent<AudioSource>().loop = false;
					}
				}
			}
		}
		

		// The back key does the same toggle as setButton, without the click sound.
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

	void FixedUpdate() {
		if (isSet) {
			return;
		}

		if (!isGuoguan) {
			dir = Vector2.zero;
			dir.y = Input.acceleration.y;
			
			// While the accelerometer y reading is at least 0.95 and stop6 is not yet reached,
			// number6 moves up 1 unit per second along its own axis.
			if(!(number6.GetComponent<L34_6>().State == 1) && dir.y >= 0.95) {
				number6.transform.Translate (new Vector3(0, 1, 0) * Time.deltaTime);
			}
		}
	}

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
	/// 1 restarts, 2 goes to the next level and 3 opens the menu scene; each covers the screen
	/// first. The banner is removed for any num.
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
			// levelState[level] is the next level; if it is still 0, the hint text shows for 1 s
			// and nothing loads.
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
	/// Waits 1 s before loading. For 4 it waits 7 s more, so the banner from Start stays up for
	/// about 8 s.
	/// </summary>
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_" +level);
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

	IEnumerator wait2(int num) {
		switch (num) {
		case 1:
			yield return new WaitForSeconds (1);
			text.enabled = false;
			break;
		default:
			break;
		}
	}
}
