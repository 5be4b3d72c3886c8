/*
 * Runs one puzzle level in which the pieces in wx are dragged by touch until each of the first
 * five sits on its matching base. Start sizes the camera, background and menu to the screen and
 * starts the ads. Update then works as three states: with settings open it ignores touches; before
 * a win it checks the five pieces' State values and otherwise handles dragging; after a win it
 * waits for a tap on green. Progress is saved once, on the winning frame, and every scene load
 * goes through the wait coroutine after the transition closes over the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L26M : MonoBehaviour {
	private float height;
	private float width;
	/// <summary>
	/// levelState is indexed from 0, so level-1 is this scene's slot and level is the next scene's
	/// slot.
	/// </summary>
	private byte level = 26;
	/// <summary>
	/// Index into wx of the piece being dragged; it only means something while isLock is true.
	/// </summary>
	private byte flag;
	/// <summary>
	/// isSet is true while the settings menu is open, isGuoguan once the level is won, and isLock
	/// keeps a drag going across frames.
	/// </summary>
	private bool isSet,isGuoguan,isLock;
	private Vector3 wp;
	private Vector2 touchPos;
	private admob.Admob ad;
	public Camera mainCamera;
	public GameObject backGround,transition,green,menuBack,menu,UIbar;
	public GameObject[] wx,wxBase;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	// Use this for initialization
	void Start () {
		height = Screen.height;
		width = Screen.width;
		// The half-height of the view in world units follows the screen height in pixels: a
		// 640-pixel-high screen gives 3.2.
		mainCamera.orthographicSize = height*0.005f;

		// Scale is 1 on a 384x640 screen and grows in proportion; the transition then slides off
		// to x = width/80, which is 6 on a 480-wide screen, over two seconds.
		backGround.transform.localScale = new Vector3(width/384, height/640, 1);
		transition.transform.localScale = new Vector3(width/350, height/640, 1);
		iTween.MoveTo(transition, new Vector3(width/80,0,0), 2f);

		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width+200, height+200);
		// The menu starts parked off screen to the left; the settings toggle slides it between
		// here and the origin.
		menu.transform.position = new Vector3(-width/50,0,0);

		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30, 14);

		admob.Admob.Instance().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		// wait(4) plays the transition sound and removes the start banner about eight seconds
		// later, unless settings are open then.
		StartCoroutine(wait(4));

		ad = admob.Admob.Instance ();
		// Preloads the interstitial so it can be shown when green is tapped after a win.
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial ();
		}
	}

	// Update is called once per frame
	void Update () {
		// While settings are open no touch is handled; only the Escape check at the end runs.
		if (isSet) {
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// OverlapPoint returns a single collider at the point, so the tap counts only when
				// that collider is green's.
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					// Disabling the collider stops the same held touch from starting the load
					// again on later frames.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					// wait(2) loads the next scene one second after the transition starts closing.
					StartCoroutine (wait (2));
				}
			}
		} else {
			// Each piece's State is 1 only while it sits in its own base trigger, so this test
			// passes only when all five match at the same time.
			if (wx [0].GetComponent<L26_fire> ().State == 1 && wx [1].GetComponent<L26_wood> ().State == 1 && wx [2].GetComponent<L26_au> ().State == 1 && wx [3].GetComponent<L26_water> ().State == 1 && wx [4].GetComponent<L26_lady> ().State == 1) {
				GetComponent<AudioSource> ().clip = ac [2];
				GetComponent<AudioSource> ().Play ();
				// Slot level-1 is this scene, level is the next one and level+1 the one after,
				// while PlayerPrefs keys count from 1. For level 26 this writes Level_26 = 2,
				// Level_27 = 1 and Level_28 = 1, and a slot already at 2 is never lowered.
				if (levelData.levelState [(level) - 1] != 2) {
					levelData.levelState [(level) - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				if (levelData.levelState [level] != 2) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
				}
				if (levelData.levelState [(level + 1)] != 2) {
					levelData.levelState [(level + 1)] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
				}
				// Pieces glide to their wxBase positions. Setting isGuoguan keeps this block from
				// running again, even if the move takes a piece out of its trigger.
				for (byte i = 0; i < wx.Length; i++) {
					iTween.MoveTo (wx [i], wxBase [i].transform.position, 1f);
				}
				isGuoguan = true;
				// After one second wait2(2) puts green at sorting order 0 and rotates it back to
				// zero.
				StartCoroutine (wait2 (2));
			} else {
				if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					// The touched piece is picked up, and the drag and release below run on the same
					// frame, so a one-frame tap lets go of it.
					if (!isLock) {
						for (byte i = 0; i < wx.Length; i++) {
							// The first piece whose collider is the one under the touch is taken,
							// and flag remembers it for later frames.
							if (wx [i].GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
								flag = i;
								isLock = true;
								break;
							}
						}
					}
					if (isLock) {
						// The piece follows the finger, with z forced to 0.
						wx [flag].transform.position = new Vector3 (touchPos.x, touchPos.y, 0);
					}
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						isLock = false;
					}
				}
			}
		}
		// Escape does the same toggle as setButton, but without the click sound.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet = true;
				iTween.MoveTo(menu,new Vector3(0,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0,0,90), 1f);
				// The banner shows while the menu is open and is removed when the menu closes.
				admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
			}else{
				isSet = false;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0,0,-90), 1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	/// <summary>
	/// Toggles the settings menu. It either slides the menu in and turns set_button to 90 degrees,
	/// or slides it back to -width/50 and turns the button to -90.
	/// </summary>
	public void setButton(){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet = true;
			iTween.MoveTo(menu,new Vector3(0,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0,0,90), 1f);
			admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		}else{
			isSet = false;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0,0,-90), 1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// Takes 1 to replay, 2 for the next scene and 3 for the menu. Next is refused, with the text
	/// shown for one second, while levelState[level] is 0. The banner is removed whatever num is.
	/// </summary>
	public void menuButton(int num){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0), 1f);
			StartCoroutine(wait(num));
			break;
		case 2:
			if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo(transition,new Vector3(0,0,0), 1f);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0), 1f);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	/// <summary>
	/// Plays ac[0] first for every num, then loads the scene after one second; case 4 waits seven
	/// more seconds and only clears the banner.
	/// </summary>
	private IEnumerator wait(int num){
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:
			Application.LoadLevel("level_"+ level);
			break;
		case 2:
			Application.LoadLevel("level_"+ (level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	/// <summary>
	/// Case 1 hides the refusal text; case 2 reveals green after a win.
	/// </summary>
	private IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:
			text.enabled = false;
			break;
		case 2:
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			iTween.RotateTo(green, new Vector3(0,0,0), 1f);
			break;
		}
	}
}
