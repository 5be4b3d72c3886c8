/*
 * Runs level 13, where tilting the device pushes a ball around a zero-gravity scene. Start fits
 * the camera, background, transition panel and menu to the screen and shows a banner, as L12M
 * does. Update polls L13_ball.State; when it turns 1 the level is saved as cleared, and a touch on
 * the green sprite then slides the panel back and loads the next level. While isSet is true (menu
 * open, toggled by setButton or Escape), both the tilt force and these checks pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L13M : MonoBehaviour {

	private float height;
	private float width;
	private byte level;
	private bool isSet = false;
	private bool isGuoguan = false;

	private Vector3 wp;
	private Vector2 touchPos;

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject ball;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;

	public Text text;

	public AudioClip[] ac = new AudioClip[3];

	void Awake () {
		// Awake runs before the first physics step, so the ball is never pulled down and moves
		// only through the tilt force in FixedUpdate and collisions.
		Physics2D.gravity = new Vector2 (0f, 0f);
	}
	// Use this for initialization
	void Start () {

		level = 13;
		height = Screen.height;
		width = Screen.width;

		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1f);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1f);

		iTween.MoveTo (transition, new Vector3 (width / 80, 0f, 0f), 2f);

		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0f, 0f);

		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);

		Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

		// Removes the banner after 1 + 7 seconds unless the menu is open; this level loads no
		// interstitial.
		StartCoroutine(wait(4));

	}
	
	// Update is called once per frame
	void Update () {
		if (!isSet) {
			// isGuoguan splits Update into two phases: before the clear it polls the ball, and
			// after it waits for a touch on green.
			if (isGuoguan) {
				if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					// OverlapPoint returns a collider at the touched world point. Comparing it
					// with green's collider means only a touch on green counts.
					if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
						// Disabling the collider lets the touch count once, so later frames do not
						// restart the move and the load.
						green.GetComponent<CircleCollider2D> ().enabled = false;
						iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
						StartCoroutine (wait (2));
					}
				}	
			} else {
				if (ball.GetComponent<L13_ball> ().State == 1) {
					isGuoguan = true;
	                transform.GetComponent<AudioSource>().clip = ac[2];
	                transform.GetComponent<AudioSource>().Play();

	                // Same progress write as L12_keyboard, shifted by one level. Index 12 and
	                // Level_13 become 2, and indexes 13 and 14 (Level_14, Level_15) become 1
	                // unless already 2.
	                if (levelData.levelState [level-1] != 2) {
						levelData.levelState [level-1] = 2;
						PlayerPrefs.SetInt ("Level_" + level, 2);
					}
					if (levelData.levelState [level] != 2) {
						levelData.levelState [level] = 1;
						PlayerPrefs.SetInt ("Level_" + (level+1), 1);
					}
					if (levelData.levelState [level+1] != 2 ) {
						levelData.levelState [level+1] = 1;
						PlayerPrefs.SetInt ("Level_" + (level+2), 1);
					}

					// Enabling green's collider here lets the touch check in the other phase find
					// it.
					green.GetComponent<CircleCollider2D> ().enabled = true;
					green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
				}
			}
		}

		// Same toggle as setButton without the sound, so the two must be kept in step.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (isSet == false) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
				Admob.Instance().removeBanner();
			}
		}
	}

	/// <summary>
	/// Adds the tilt force once per physics step, using the device's x and y acceleration scaled by
	/// 7. For example, a sideways reading of 0.5 gives a force of 3.5 along x. The force stops
	/// while the menu is open and after the clear.
	/// </summary>
	void FixedUpdate() {
		if (isSet) {
			return;
		}

		if (!isGuoguan) {
			// z stays 0 and is dropped when the Vector3 is passed to AddForce as a Vector2.
			wp = Vector2.zero;
			wp.x = Input.acceleration.x;
			wp.y = Input.acceleration.y;
			ball.GetComponent<Rigidbody2D> ().AddForce (wp * 7);
		}
	}

	public void setButton () {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        if (isSet == false) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
			Admob.Instance().removeBanner();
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
			// Index level (13) belongs to level 14. A 0 there keeps Next closed and shows the text
			// for one second.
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
		Admob.Instance().removeBanner();
	}

	IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();

        // The one-second delay matches the panel's move time, so loading starts once the view is
        // covered.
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
			yield return new WaitForSeconds(7f);
			if (!isSet) Admob.Instance().removeBanner();
			break;
		default:
			break;
		}

	}

	IEnumerator wait2(int num) {
		yield return new WaitForSeconds (1f);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		default:
			break;
		}
	}


}
