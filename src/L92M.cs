using UnityEngine;
using UnityEngine.UI;  // UI, Text, Button need to be accessed.
using System.Collections;
using admob;

/*
 * Class L92M: control of level 92.
 */
public class L92M : MonoBehaviour {
    public Camera mainCamera;
    public GameObject backGround, transition, power;
    public GameObject green, numpad, menu, menuBack, UIbar;
	public Button key_button;
    public GameObject set_button;
    public AudioClip[] ac = new AudioClip[3];
    public Text text;
    float height, width;
    bool isSet = false, isGuoguan = false;  // flags to mark whether the scene is setting(menu active) or the current level has been passed
	byte level;  // number of the scene
    byte i = 0;  // flag to mark whether the numpad is displayed
    Vector3 wp;
	Vector2 touchPos;
    Admob ad;  // Admob component

    void Start() {  // Basic set of each scene.
        level = 92;
        height = Screen.height;
        width = Screen.width;  // adjust the canvas to cover the whole screen
        // With the camera half-height tied to pixel height, 0.005 world units per pixel, a
        // 1280-pixel-tall screen gives size 6.4.
        mainCamera.orthographicSize = height * 0.005f;  // adjust camera to match proper resolution
        // The background art is sized for 384 by 640, so a 768 by 1280 screen scales it by 2 on
        // both axes.
        backGround.transform.localScale = new Vector3 (width/384, height/640, 1);  // pictures adjust their size
        transition.transform.localScale = new Vector3 (width/350, height/640, 1);
        // Moving the transition to x = width/80 slides it off the view over two seconds; moving it
        // back to the origin covers the scene before a load.
        iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);  // The transition scene moves in, hiding part of the current scene
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        // -width/50 is the hidden menu position; Update and setButton move it back to this same
        // value when the menu closes, so both must change together.
        menu.transform.position = new Vector3 (-width/50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");  // initialize Admob
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  // set ADs
        // Case 4 only removes the start banner after 1 plus 7 seconds; it loads no scene.
        StartCoroutine (wait (4));
        // The interstitial is loaded after the scene is loaded and shown before the scene is transitted to the next level.
        ad = Admob.Instance ();
        // The interstitial is requested here and only shown when ready, so a slow load just skips
        // the ad at the green button.
        if (!ad.isInterstitialReady ())
            ad.loadInterstitial ();
    }

    void Update() {  // Listeners, check main menu setting, and level passing status all the time.
        if (isSet) {  // when the menu is on, nothing works.
            return;
        }
        if (isGuoguan) {  // when the level is passed, only the green button will work.
            if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					// OverlapPoint returns one collider at the point; comparing it to the button's
					// collider means another collider overlapping the same spot can hide the
					// button from the touch.
					if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {  // if the player touches green button,
                        // Disabling the collider makes the touch count once, so a held finger
                        // cannot start the transition and ad again on later frames.
                        green.GetComponent<CircleCollider2D>().enabled = false;
                        if (ad.isInterstitialReady ())
                            ad.showInterstitial ();  // show ADs
                        iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1); // transit from the current scene to the next
                        StartCoroutine (wait (2));
				}
            }
        } else {
            // This branch runs every frame until isGuoguan is set, so the save and sound happen
            // once; isGuoguan must be set in the same pass or the win sound would replay each
            // frame.
            if (numpad.GetComponent<L92_keyboard> ().State == 1) {  // if the number is key in 341968, then activate the green button, and store the game data with PlayerPrefs.
                GetComponent<AudioSource>().clip = ac[2];
                GetComponent<AudioSource>().Play();
                // levelState is indexed from zero while PlayerPrefs keys count from one, so index
                // level - 1 is "Level_92"; a passed level is never written back down to 1.
                if (levelData.levelState [level - 1] != 2)  // set the current scene as passed.
                {
                    levelData.levelState [level - 1] = 2;
                    PlayerPrefs.SetInt ("Level_" + level, 2);
                }
                // Index level is the next scene, key "Level_" + (level + 1); a value of 2 is kept
                // so unlocking never downgrades a passed level.
                if (levelData.levelState [level] != 2)  // unlock the next scene unless it is already passed.
                {
                    levelData.levelState [level] = 1;
                    PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
                }
                // Passing this level also unlocks two ahead, index level + 1 being key "Level_" +
                // (level + 2); levelState must hold at least level + 2 entries or this index
                // throws.
                if (levelData.levelState [level + 1] == 2) {
                } else {  // the scene after next is unlocked as well.
                    levelData.levelState [level + 1] = 1;
                    PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
                }
                isGuoguan = true;
                i = 0;
                power.SetActive (true);
                green.GetComponent <SpriteRenderer> ().sortingOrder = 0;
            }
        }
        // The back key repeats setButton's toggle without its click sound; both paths must keep
        // isSet, the keypad button and the banner in step.
        if (Input.GetKeyDown(KeyCode.Escape)) {  // listener of the back key, the menu can be toggled with this key on the phone
            if (!isSet) {
                isSet = true;  // do the same this as setButton() function
                // The keypad button is disabled while the menu is open so the numpad cannot be
                // toggled behind it.
                key_button.interactable = false;
                iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
                key_button.interactable = true;
                iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                Admob.Instance().removeBanner ();
            }
        }
    }
    /// <summary>
    /// Toggles the menu; isSet stops Update from reading touches and the keypad result while it is
    /// open.
    /// </summary>
    public void setButton() {  // the button at bottom of the screen, launched on button's click, call main menu to appear or disappear.
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
			key_button.interactable = false;
            iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);  // ADs appear when menu appears
        } else {
            isSet = false;
            key_button.interactable = true;
            iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner ();  // ADs disappear when menu disappears.
        }
    }
    /// <summary>
    /// i tracks whether the numpad is shown: it is activated before the grow animation, and on
    /// closing it shrinks first and is deactivated half a second later by wait2.
    /// </summary>
    public void keyButton() {  // This button handles the appear and the disappear of the numpad
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (i == 0) {
            i = 1;
            iTween.ScaleTo(numpad,new Vector3(1,1,0),1);
            numpad.SetActive(true);
        } else {
            i = 0;
            iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1);
            StartCoroutine(wait2(2));
        }
    }
	public void menuButton(int num) {  // function of the buttons in the menu.
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
		switch (num) {
		case 1:  // restart the current level,
                iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
                StartCoroutine (wait (num));
                break;
            case 2:
                // Skipping checks the next level's state; 0 means locked, so only an alert shows
                // for one second and no scene loads.
                if (levelData.levelState [level] == 0)  // this case means the level is at lock mode, and will show alert message with the text appears on the screen.
                {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
                } else {  // == 1 or 2 normal transittion case.
                    iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
                    StartCoroutine (wait (num));
                }
                break;
            case 3:
                // goes back to main menu
                iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
                StartCoroutine (wait (num));
                break;
            }
		// The banner is removed for every menu choice, including a refused skip.
		Admob.Instance().removeBanner ();// removes banner ADs
	}
    /// <summary>
    /// The one-second wait lets the one-second transition cover the screen before the scene loads.
    /// </summary>
    IEnumerator wait(int num) {  // after animation of the scene moves out, the switch scene function works.
        GetComponent<AudioSource>().clip = ac[0];
        GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1);
        switch (num) {
            case 1:  // restart the current scene
                Application.LoadLevel ("level_" + level);
                break;
            case 2:  // skip the level to the next level
                Application.LoadLevel ("level_" + (level + 1));
                break;
            case 3:  // scene transit to main menu
                Application.LoadLevel ("menu");
                break;
            case 4:  // scene start: remove the banner ADs after a while
				// This adds to the first second, so the start banner stays about eight seconds.
				yield return new WaitForSeconds (7);
				if (!isSet) Admob.Instance().removeBanner ();  // removes banner ADs
                break;
        }
	}
    /// <summary>
    /// num 1 hides the alert after a second; any other value hides the numpad after its shrink
    /// animation.
    /// </summary>
    IEnumerator wait2(int num) {  // module for hiding the lock alert text and the numpad.
		if (num == 1) {
			yield return new WaitForSeconds(1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds(0.5f);
			if (i == 0) numpad.SetActive(false);
		}
    }
}

/*
 * Class L92_keyboard: to control the numberpad of level 92.
 */
public class L92_keyboard : MonoBehaviour {
	public GameObject numpad;
	public Text text;
	byte state = 0;
    public byte State {  // numpad's state, whether the number inputted is rite or wrong
        get { return state; }
    }
	/// <summary>
	/// num -1 deletes the last digit, 0 to 9 append a digit while under nine characters, and 10
	/// checks the entry.
	/// </summary>
	public void key(int num) {  // keyboard module
		GetComponent<AudioSource>().Play();
		switch (num) {
		case -1:
			if (text.text.Length == 0)
				return;
			text.text = text.text.Remove (text.text.Length - 1);
			break;
		case 0:
			if (text.text.Length < 9)
					text.text += "0";
			break;
		case 1:
			if (text.text.Length < 9)
				text.text += "1";
			break;
		case 2:
			if (text.text.Length < 9)
					text.text += "2";
			break;
		case 3:
			if (text.text.Length < 9)
					text.text += "3";
			break;
		case 4:
			if (text.text.Length < 9)
					text.text += "4";
			break;
		case 5:
			if (text.text.Length < 9)
					text.text += "5";
			break;
		case 6:
			if (text.text.Length < 9)
					text.text += "6";
			break;
		case 7:
			if (text.text.Length < 9)
					text.text += "7";
			break;
		case 8:
			if (text.text.Length < 9)
					text.text += "8";
			break;
		case 9:
			if (text.text.Length < 9)
					text.text += "9";
			break;
		case 10:
                // On a match, state stays 1 for the rest of the scene and L92M reads it each
                // frame; a wrong entry clears the text.
                if (text.text == "341968") {
                    state = 1;
                    iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
                    StartCoroutine (wait ());
                } else  // if the number key in is correct, it will turns the state flag into 1, otherwise clear the input.
					text.text = string.Empty;
			break;
		}
	}
    IEnumerator wait() {  // this is to hide the numpad.
        yield return new WaitForSeconds(0.5f);
        numpad.SetActive(false);
    }
}

/*
 * Class L93M: control of level 93.
 */
public class L93M : MonoBehaviour {
	public Camera mainCamera;
	public GameObject backGround, transition, power;
	public GameObject green, ball, menuBack, menu, UIbar, set_button;
	public AudioClip[] ac = new AudioClip[3];
	public Text text;
    float height, width;
	bool isSet = false,isGuoguan = false;
	byte level;
    Vector3 wp;
    Vector2 touchPos;
    
	void Awake() {
        // adjust physics component's gravity
        Physics2D.gravity = new Vector2(0, 0);
    }

	/// <summary>
	/// Level 93 sets up the same layout and banner as level 92 but loads no interstitial.
	/// </summary>
	void Start() {  // Basic setup for level 93, the same as level 92 without the interstitial.
        level = 93;
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height*0.005f;
        backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1);
        iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3 (-width/50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        StartCoroutine (wait (4));
    }

    void Update() {
        // main menu & level passed status checker.
        if (isSet && !Input.GetKeyDown(KeyCode.Escape)) {
            return;
        }
        if (isGuoguan) {
            if (Input.touchCount == 1)
            {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        } else { 
            // The level counts as won once three triggers have been entered.
            if (ball.GetComponent<L93_ball> ().State == 3) {
                GetComponent<AudioSource>().clip = ac[2];
                GetComponent<AudioSource>().Play();
                if (levelData.levelState [level - 1] != 2) {
                    levelData.levelState [level - 1] = 2;
                    PlayerPrefs.SetInt ("Level_" + level, 2);
                }
                if (levelData.levelState [level] != 2) {
                    levelData.levelState [level] = 1;
                    PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
                }
                if (levelData.levelState [level + 1] == 2) {
                } else {
                    levelData.levelState [level + 1] = 1;
                    PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
                }
                isGuoguan = true;
                power.SetActive (true);
                green.GetComponent <SpriteRenderer> ().sortingOrder = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
                iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                Admob.Instance().removeBanner ();
            }
        }
    }
	void FixedUpdate() {  // reflection the player input Accelerometer on the ball
		if (isSet)
			return;
        if (!isGuoguan) {
            // Only tilt x and y are used; the force is ten times the accelerometer reading,
            // applied each physics step.
            wp = Vector2.zero;
            wp.x = Input.acceleration.x;
            wp.y = Input.acceleration.y;
            ball.GetComponent<Rigidbody2D>().AddForce(wp*10);
        }
	}
    public void setButton() {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner ();
        }
    }
	public void menuButton(int num) {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
		switch (num) {
		case 1:
                iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
                StartCoroutine (wait (num));
                break;
            case 2:
			if (levelData.levelState[level] == 0) {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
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
		Admob.Instance().removeBanner ();
	}
    IEnumerator wait(int num) {
        GetComponent<AudioSource>().clip = ac[0];
        GetComponent<AudioSource>().Play();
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
				if (!isSet) Admob.Instance().removeBanner ();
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

/*
 * Class L93_ball: counts the targets the ball has collected in level 93.
 */
public class L93_ball : MonoBehaviour {
    byte state = 0;
    public byte State {
        get { return state; }
    }
    void OnTriggerEnter2D(Collider2D other) {
        // Destroying the target stops the same trigger from counting twice.
        Destroy (other.gameObject);
        ++state;
    }
}
