/*
 * Runs level 12's screen: Start fits the camera, background and transition panel to the screen,
 * parks the pause menu off-screen and starts ads. Once the background sprite is the one named
 * "L12", one touch shows an interstitial if ready, covers the view and loads the next level.
 * setButton and Escape toggle the menu through isSet, and keyButton opens or closes the numpad.
 * menuButton sends retry, next and menu choices through wait, which plays a sound and waits one
 * second before loading.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L12M : MonoBehaviour {


	private float height;
	private float width;
	private byte i = 0;
	private byte level;
	private bool isSet = false;
	private bool isGuoguan = false;
    private Admob ad;

	private Vector3 wp;
	private Vector2 touchPos;

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject numpad;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public Button key_Button;
	public GameObject set_button;

	public Text text;

	public AudioClip[] ac = new AudioClip[3];

	// Use this for initialization
	void Start () {

		level = 12;
		height = Screen.height;
		width = Screen.width;

		// Orthographic size is half the view height in world units, so a 1280 pixel tall screen
		// gives 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		// At 768 by 1280 pixels this gives a scale of (2, 2), so the sprite stretches in
		// proportion to the screen.
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1f);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1f);

		// The panel slides to x = width/80 over two seconds (9.6 at 768 wide). Moving it back to 0
		// before each load covers the scene.
		iTween.MoveTo (transition, new Vector3 (width / 80, 0f, 0f), 2f);

		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0f, 0f);

		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);

        Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

        // wait(4) removes the top banner after 1 + 7 seconds unless the menu, which shows the
        // banner, is open then.
        StartCoroutine(wait(4));
        ad = Admob.Instance();
        // Loading the interstitial now gives it time to be ready when the player leaves the level.
        if (!ad.isInterstitialReady())
        {
            ad.loadInterstitial();
        }
    }
	
	// Update is called once per frame
	void Update () {
		// Leaving only works after the keypad has swapped the background to the "L12" sprite, and
		// only with the menu closed; isGuoguan makes it fire once, however long the touch is held.
		if (!isSet && !isGuoguan && backGround.GetComponent<SpriteRenderer> ().sprite.name == "L12" && Input.touchCount == 1) {
			isGuoguan = true;
            if (ad.isInterstitialReady())
            {
                ad.showInterstitial();
            }
            // The one-second move matches the one-second delay in wait, so the scene loads once
            // the panel covers the view.
            iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
			StartCoroutine (wait (2));
		}

		// Same toggle as setButton without the click sound, so the two must be kept in step.
		// key_Button is disabled while the menu is open, so the numpad cannot be toggled behind
		// it.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (isSet == false) {
				isSet = true;
				key_Button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
				isSet = false;
				key_Button.interactable = true;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
                Admob.Instance().removeBanner();
            }
		}
	}

	public void setButton () {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        if (isSet == false) {
			isSet = true;
			key_Button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
			isSet = false;
			key_Button.interactable = true;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
            Admob.Instance().removeBanner();
        }
	}

	public void keyButton () {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        // i records whether the numpad should be open. Closing shrinks it first, and wait2
        // deactivates it 0.5 s later only if it was not reopened meanwhile.
        if (i == 0) {
			i = 1;
			iTween.ScaleTo (numpad, new Vector3 (1f, 1f, 0f), 1f);
			numpad.SetActive (true);
		} else {
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0f), 1f);
			StartCoroutine (wait2 (2));
		}
			
	}

	public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		case 2:
			// levelState counts from 0, so index level (12) belongs to level 13. A 0 there blocks
			// Next and shows the text for one second instead.
			if (levelData.levelState[level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 (1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
				StartCoroutine (wait (num));
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		default:
			break;
		}
        // The banner is removed for every choice, including numbers the switch ignores.
        Admob.Instance().removeBanner();
    }

	IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1f);

		switch (num) {
		case 1:
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level+1));
			break;
		case 3:
            Application.LoadLevel("menu");
			break;
        case 4:
                // Only Start calls case 4, and the sound at the top of wait plays then too.
                yield return new WaitForSeconds(7f);
                if (!isSet) Admob.Instance().removeBanner();
                break;
            default:
			break;
		}
			
	}

	IEnumerator wait2(int num) {
		if (num == 1) {
			yield return new WaitForSeconds (1f);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds (0.5f);
			if (i == 0) numpad.SetActive (false);
		}
	}



}
