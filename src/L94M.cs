/*
 * Runs level 94. Start fits the camera, background, transition and menu to the screen, shows a
 * banner and preloads an interstitial. Update then polls the L94_keyboard on numpad until its
 * State reads 1; on that frame it records progress and switches to passed mode, where touching the
 * green circle shows the interstitial and loads the next scene. isSet, toggled by setButton and
 * the Escape key, freezes play while the menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L94M : MonoBehaviour {
    public Camera mainCamera;
    public GameObject backGround, transition, power;
    public GameObject green, numpad, menu, menuBack, UIbar;
    public Button key_button;
    public GameObject set_button;
    public AudioClip[] ac = new AudioClip[3];
    public Text text;
    float height, width;
    bool isSet = false, isGuoguan = false;
    byte level;
    byte i = 0;
    Vector3 wp;
    Vector2 touchPos;
    Admob ad;

    void Start() {
        level = 94;
        height = Screen.height;
        width = Screen.width;
        // A 1280 px tall screen gives an orthographic size of 6.4, so the view is 12.8 units high,
        // or 100 pixels per unit.
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
        transition.transform.localScale = new Vector3 (width/350, height/640, 1);
        // Slides the covering transition aside to x = width/80 over 2 seconds; moving it back to
        // the origin hides the scene before each load.
        iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3 (-width/50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        // wait(4) removes the startup banner after about 8 seconds (1 + 7), unless the menu is
        // open by then.
        StartCoroutine (wait (4));
        ad = Admob.Instance ();
        if (!ad.isInterstitialReady ())
            ad.loadInterstitial ();
    }

    void Update() {
        // While the menu is open, only a frame with Escape gets past here, so the numpad check and
        // the green button are frozen.
        if (isSet && !Input.GetKeyDown(KeyCode.Escape)) {
            return;
        }
        if (isGuoguan) {
            if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
                        // Disabling the collider stops later frames from matching it, so the
                        // interstitial, transition and load start only once.
                        green.GetComponent<CircleCollider2D>().enabled = false;
                        if (ad.isInterstitialReady ())
                            ad.showInterstitial ();
                        iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
                        StartCoroutine (wait (2));
				}
            }
        } else {
            // isGuoguan is set at the end of this block, so progress is saved in a single frame.
            if (numpad.GetComponent<L94_keyboard> ().State == 1) {
                GetComponent<AudioSource>().clip = ac[2];
                GetComponent<AudioSource>().Play();
                // levelState counts from zero while PlayerPrefs keys count from one: for level 94,
                // index 93 is "Level_94", 94 is "Level_95" and 95 is "Level_96". 2 means passed, 1
                // unlocked and 0 locked; the next two levels are unlocked but never lowered from
                // 2.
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
                // The keyboard has already hidden the numpad, so the toggle is reset to let the
                // next keyButton press open it.
                i = 0;
                power.SetActive (true);
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
				// The numpad key is disabled while the menu is open, so the numpad can't be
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

    public void setButton() {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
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
    /// <summary>
    /// When i is 0, the numpad is activated and scaled to full size. When i is 1, it is shrunk to
    /// 0.1, and wait2(2) deactivates it half a second later.
    /// </summary>
    public void keyButton() {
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
	/// <summary>
	/// num 1 restarts this level and 3 returns to the menu scene. num 2 skips to the next level,
	/// unless levelState[level] is 0; then the lock text shows for one second instead.
	/// </summary>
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
		// Runs for every num, so the banner goes away even when a locked skip leaves the menu
		// open.
		Admob.Instance().removeBanner ();
	}
    IEnumerator wait(int num) {
        GetComponent<AudioSource>().clip = ac[0];
        GetComponent<AudioSource>().Play();
		// The one-second pause matches the one-second MoveTo that brings the transition back over
		// the scene.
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
		if (num == 1) {
			yield return new WaitForSeconds(1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds(0.5f);
			// Checks i again, so reopening the numpad within that half second keeps it active.
			if (i == 0) numpad.SetActive(false);
		}
    }
}
