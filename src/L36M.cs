/*
 * Runs level 36. The player holds a finger on either of two arrows to rotate it, and presses five
 * buttons, each accepted only while the matching arrow points at its number. Update polls touches
 * every frame and branches on two flags: isSet (menu open, puzzle touches ignored) and isGuoguan
 * (solved, waiting for a tap on green). Solving saves progress through levelData and PlayerPrefs.
 * The restart, next and level-select routes slide the transition cover in and go through the wait
 * coroutine to load a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L36M : MonoBehaviour
{
	private float height, width;
	/// <summary>
	/// level is the one-based level number. count is how many of the five answer buttons have been
	/// accepted, and reaching 5 enables the solve check in Update.
	/// </summary>
	private byte level, count;
	public Camera mainCamera;

	public Button[] buttons;
	public GameObject backGround, transition, green;
	public GameObject arrow1, arrow2;
	public GameObject arr1, arr2;
	/// <summary>
	/// Sprite put on both arrows once count reaches 5.
	/// </summary>
	public Sprite image;
	/// <summary>
	/// Clips used by index: 0 before a scene load, 1 for button clicks, 2 on solve, 3 as the
	/// looping rotation sound.
	/// </summary>
	public AudioClip[] ac = new AudioClip[4];

	private Vector3 wp;
	private Vector2 touchPos;

	/// <summary>
	/// isSet is true while the menu is shown; isGuoguan becomes true once the level is solved.
	/// </summary>
	private bool isSet = false, isGuoguan = false;
	private admob.Admob ad;

	public GameObject menuBack, menu, UIbar, set_button;
	public Text text;

	// Use this for initialization
	void Start (){
		level = 36;
		height = Screen.height;
		width = Screen.width;
		// Half the view height in world units is 0.5% of the pixel height, e.g. 3.2 for a
		// 640-pixel screen, so one world unit spans 100 pixels.
		mainCamera.orthographicSize = height * 0.005f;
		// Scales against a 384x640 reference, so a 768x1280 screen doubles the background in both
		// directions.
		backGround.transform.localScale = new Vector3 (width / 384.0f, height / 640.0f, 1.0f);
		transition.transform.localScale = new Vector3 (width / 350.0f, height / 640.0f, 1.0f);
		// Slides the transition cover to x = width/80 over 2 seconds; the route methods move it
		// back to x 0 before changing scene.
		iTween.MoveTo (transition, new Vector3 (width / 80.0f, 0.0f, 0.0f), 2.0f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
		// The menu is parked at x = -width/50 while closed, and opening moves it to 0.
		menu.transform.position = new Vector3 (- width / 50.0f, 0.0f, 0.0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30.0f, 14.0f);

		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);

		// wait(4) removes the startup banner about 8 seconds later (1 + 7), unless the menu is
		// open at that moment.
		StartCoroutine (wait(4));

		ad = admob.Admob.Instance ();
		// Preloads an interstitial so one can be shown when green is tapped after solving.
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}
	
	// Update is called once per frame
	void Update (){
		// While the menu is open, puzzle and green touches are ignored; only the Escape check
		// below runs.
		if(isSet){	
		}
		else if (isGuoguan) {
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
				// OverlapPoint returns a single collider at the point, so the tap counts only when
				// that collider is green's own.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// Disabling the collider stops later frames from starting the ad and scene
					// load again while the finger stays down.
					green.GetComponent<CircleCollider2D>().enabled = false;
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial();
					}
					iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
					// Loads level_37 after the transition sound and a one-second delay.
					StartCoroutine(wait(2));
				}
			}
		}
		else {
			// All five buttons must be accepted before the arrow positions can finish the level.
			if (count == 5) {
				if (arr1.GetComponent<SpriteRenderer>().sprite != image) {
					arr1.GetComponent<SpriteRenderer>().sprite = image;
				}
				if (arr2.GetComponent<SpriteRenderer>().sprite != image) {
					arr2.GetComponent<SpriteRenderer>().sprite = image;
				}
				// Both arrows must rest on their number_0 collider; check returns 0 only then.
				if (arr1.GetComponent<L36_Ar1>().check () == 0 && arr2.GetComponent<L36_Ar2>().check () == 0) {
					
					transform.GetComponent<AudioSource> ().loop = false;
					transform.GetComponent<AudioSource> ().Stop();

					transform.GetComponent<AudioSource>().clip = ac[2];
					transform.GetComponent<AudioSource>().Play();

					// levelState is zero-based while PlayerPrefs keys are one-based. For level 36,
					// index 35 and key Level_36 become 2 (solved), while indices 36 and 37 with
					// keys Level_37 and Level_38 become 1 unless already 2. This way a solved
					// state is never lowered.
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
					// Setting this flag leaves the puzzle branch for good, so the solve sound and
					// saves run once.
					isGuoguan = true;

					green.GetComponent<SpriteRenderer>().sortingOrder = 0;
				}
			}
			// Each frame, a single touch on an arrow turns it by 40 degrees per second: arrow1
			// counterclockwise, arrow2 clockwise. Holding the finger there keeps it turning.
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				if(arrow1.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// The looping sound starts only if nothing is playing, so it does not cut off
					// a click or restart every frame.
					if(!transform.GetComponent<AudioSource>().isPlaying){
						transform.GetComponent<AudioSource>().clip = ac[3];
						transform.GetComponent<AudioSource>().loop = true;
						transform.GetComponent<AudioSource>().Play();
					}
					arrow1.transform.Rotate (0, 0, 40 * Time.deltaTime);
				}
				if(arrow2.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					if(!transform.GetComponent<AudioSource>().isPlaying){
						transform.GetComponent<AudioSource>().clip = ac[3];
						transform.GetComponent<AudioSource>().loop = true;
						transform.GetComponent<AudioSource>().Play();
					}
					arrow2.transform.Rotate (0, 0, -40 * Time.deltaTime);
				}
				// Moving or lifting the finger stops the rotation sound, and stopping also cuts
				// whatever clip is playing.
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().Stop();

				}
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					transform.GetComponent<AudioSource>().loop = false;
					transform.GetComponent<AudioSource>().Stop();
				}
			}
		}
		
		// Escape toggles the menu in every mode and mirrors setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
				iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
				admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3(- width / 50.0f, 0.0f, 0.0f), 1.0f);
				iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}

	/// <summary>
	/// Opening shows the banner and rotates set_button to 90 degrees; closing moves both back and
	/// removes the banner.
	/// </summary>
	public void setButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();

		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
			iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
			admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (- width / 50.0f, 0.0f, 0.0f), 1.0f);
			iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
			admob.Admob.Instance().removeBanner();
		}

	}
	
	public void menuButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch (num) {
		// restart
		case 1:
			iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num)); 
			break;
			// next
		case 2:
			// Next is allowed only if the next level's entry, at index level, is not 0; otherwise
			// the text is shown for one second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 ());
			} else {
				iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
				StartCoroutine(wait(num));
			}
			break;
			// level selection
		case 3:
			iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num));
			break;
		}
		// Runs for every num, so the banner is removed even when no case matched.
		admob.Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// Button n counts only when its arrow's check equals n: odd numbers test arr1 and even ones
	/// arr2. Disabling the button stops it from counting twice, which caps count at 5; the order of
	/// presses is not enforced.
	/// </summary>
	public void arrButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch (num) {
		case 1: 
			if (arr1.GetComponent<L36_Ar1>().check () == 1) {
				count++;
				buttons[0].interactable = false;
			}
			break;
		case 2:
			if (arr2.GetComponent<L36_Ar2>().check () == 2) {
				count++;
				buttons[1].interactable = false;
			}
			break;
		case 3:
			if (arr1.GetComponent<L36_Ar1>().check () == 3) {
				count++;
				buttons[2].interactable = false;
			}
			break;
		case 4:
			if (arr2.GetComponent<L36_Ar2>().check () == 4) {
				count++;
				buttons[3].interactable = false;
			}
			break;
		case 5:
			if (arr1.GetComponent<L36_Ar1>().check () == 5) {
				count++;
				buttons[4].interactable = false;
			}
			break;
		}
	}
	
	/// <summary>
	/// Every route first plays ac[0] and waits one second while the cover arrives. Then 1 reloads
	/// this level, 2 loads the next and 3 loads the menu scene.
	/// </summary>
	private IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		
		switch (num) {
		case 1:
			Application.LoadLevel("level_" + level);
			break;
		case 2:
			Application.LoadLevel("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			// Case 4 waits seven more seconds and keeps the banner if the menu is open.
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	
	private IEnumerator wait2(){
		yield return new WaitForSeconds (1);
		text.enabled = false;
	}
	

}
