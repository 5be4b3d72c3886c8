/*
 * Runs one puzzle level: a mouse pops out of one of three holes at random and hides when tapped,
 * and the level is cleared only by touching all three holes at once. Start sizes the scene to the
 * screen, places the mouse and shows a banner that wait(4) removes later. Unless the menu is open,
 * Update reads touches each frame. Once guoGuan sets isGuoguan, a tap on green slides the
 * transition in and wait(2) loads the next scene. Every menuButton choice that leaves the scene
 * goes through wait, which loads after one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L95M : MonoBehaviour {

	/// <summary>
	/// Screen size in pixels, cached in Start and used for scaling and for the menu's hidden
	/// position at -width/50.
	/// </summary>
	private float height;
	private float width;
	/// <summary>
	/// True while the menu is slid in; Update then skips all touch handling.
	/// </summary>
	private bool isSet;
	/// <summary>
	/// Set only by guoGuan and never cleared here.
	/// </summary>
	private bool isGuoguan;
	private Vector3 wp1;
	private Vector3 wp2;
	private Vector3 wp3;
	private Vector2 touchPos1;
	private Vector2 touchPos2;
	private Vector2 touchPos3;
	/// <summary>
	/// This scene's 1-based number, so its own entry in levelData.levelState is index level-1 (94).
	/// </summary>
	private byte level;
	/// <summary>
	/// Index of the hole the mouse sits in; Random.Range with ints excludes the maximum, giving 0,
	/// 1 or 2.
	/// </summary>
	private byte number;

	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3];
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject mouse;
	public GameObject[] dong;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	// Use this for initialization
	void Start () {
		level = 95;
		height = Screen.height;
		width = Screen.width;
		// orthographicSize is half the view height, so the view spans height/100 units (100 pixels
		// per unit); a 1280-pixel screen gives size 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		// Slides the transition cover off screen over two seconds.
		iTween.MoveTo(transition, new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width+200,height+200);
		menu.transform.position = new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30,14);
		number = (byte)Random.Range(0,3);
		mouse.transform.position = dong[number].transform.position;
		mouse.GetComponent<BoxCollider2D>().enabled = true;
		// Raises the mouse by height/1280 units, which is 1 unit (100 pixels) on a 1280-pixel
		// screen.
		iTween.MoveTo(mouse, mouse.transform.position+new Vector3(0,height/1280,0), 0.5f);
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER, 0);
		// Removes the banner eight seconds in (1 s plus 7 s in wait), unless the menu is then
		// open.
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () {
		if (!isSet) {
			if(isGuoguan){
				if(Input.touchCount==1){
					wp1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos1 = new Vector2(wp1.x, wp1.y );
					// Green's collider is disabled on the first match, so a finger held down on
					// later frames cannot start wait(2) again.
					if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1)) {
						green.GetComponent<CircleCollider2D>().enabled = false;
						iTween.MoveTo(transition, new Vector3(0,0,0),1);
						StartCoroutine(wait(2));
					}
				}
			}else{
				// The outer branch finds which touch lies on dong[0], and the inner pair accepts
				// the other two touches in either order, covering all six assignments of touches
				// to holes.
				if(Input.touchCount==3){
					wp1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos1 = new Vector2(wp1.x, wp1.y );
					wp2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position);
					touchPos2 = new Vector2(wp2.x, wp2.y );
					wp3 = Camera.main.ScreenToWorldPoint(Input.GetTouch(2).position);
					touchPos3 = new Vector2(wp3.x, wp3.y );
					if(dong[0].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1)) {
						if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos3)) {
							guoGuan();
						}else if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos3) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2)){
							guoGuan();
						}

					}else if(dong[0].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2)) {
						if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos3)) {
							guoGuan();
						}else if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos3) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1)){
							guoGuan();
						}	
					}else if(dong[0].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos3)) {
						if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2)) {
							guoGuan();
						}else if(dong[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2) && dong[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos1)){
							guoGuan();
						}
					}
				}		
				// In the frame guoGuan runs, this loop finds nothing, because guoGuan has already
				// disabled the mouse's collider.
				if(Input.touchCount>0){
					for( byte a=0;a<Input.touchCount;a++){
						wp1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(a).position);
						touchPos1 = new Vector2(wp1.x, wp1.y );
						// The collider is disabled before anything else, so other touches in this
						// loop and later frames do not match, and one tap starts only one wait2.
						if(mouse.GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos1)) {
							mouse.GetComponent<BoxCollider2D>().enabled = false;
							iTween.MoveTo(mouse, dong[number].transform.position,0.5f);
							StartCoroutine(wait2(2));
						}
					}
				}
			}
		}
		// Toggles the menu exactly as setButton does, but without the click sound.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet=true;
				iTween.MoveTo(menu, new Vector3(0,0,0),1);
				iTween.RotateTo(set_button, new Vector3(0,0,90),1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER, 0);
			}else{
				isSet=false;
				iTween.MoveTo(menu, new Vector3(-width/50,0,0),1);
				iTween.RotateTo(set_button, new Vector3(0,0,-90),1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	/// <summary>
	/// With level 95, index 94 becomes 2 (key "Level_95"), and indices 95 and 96 become 1
	/// ("Level_96", "Level_97"), so levelState needs at least 97 entries.
	/// </summary>
	void guoGuan(){
		GetComponent<AudioSource>().clip = ac[2];
		GetComponent<AudioSource>().Play();
		if (levelData.levelState [level - 1] != 2) {
			levelData.levelState [level - 1] = 2;
			PlayerPrefs.SetInt ("Level_" + level, 2);
		}
		// The != 2 checks keep an already completed level from being lowered to 1.
		if (levelData.levelState [level] != 2) {
			levelData.levelState [level] = 1;
			PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
		}
		if (levelData.levelState [level + 1] != 2) {
			levelData.levelState [level + 1] = 1;
			PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
		}
		// Switches Update to the green-tap path and stops wait2 from popping the mouse up again.
		isGuoguan = true;
		power.SetActive (true); 
		mouse.GetComponent<BoxCollider2D>().enabled = false;
		mouse.transform.position = dong[number].transform.position;
	}
	public void setButton () {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet=true;
			iTween.MoveTo(menu, new Vector3(0,0,0),1);
			iTween.RotateTo(set_button, new Vector3(0,0,90),1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER, 0);
		}else{
			isSet=false;
			iTween.MoveTo(menu, new Vector3(-width/50,0,0),1);
			iTween.RotateTo(set_button, new Vector3(0,0,-90),1);
			admob.Admob.Instance().removeBanner();
		}
	}
	public void menuButton (int num) {
		// Plays whatever clip was last assigned to the AudioSource, since no clip is set here.
		GetComponent<AudioSource>().Play();
		switch (num) {
			case 1:
				iTween.MoveTo(transition, new Vector3(0,0,0),1);
				StartCoroutine(wait(num));
				break;
			case 2:
				// Skip is refused while the next level is still locked (0); the notice text is
				// hidden again by wait2(1) a second later.
				if (levelData.levelState [level] == 0) {
					text.enabled = true;
					StartCoroutine(wait2(1));
				} else {
					iTween.MoveTo(transition, new Vector3(0,0,0),1);
					StartCoroutine(wait(num));
				}
				break;
			case 3:
				iTween.MoveTo(transition, new Vector3(0,0,0),1);
				StartCoroutine(wait(num));
				break;
		}	
		// Runs for every num, including a refused skip.
		admob.Admob.Instance().removeBanner();
	}
	/// <summary>
	/// The one-second delay matches the one-second transition tween started by callers, so the
	/// cover is in place before the scene loads.
	/// </summary>
	IEnumerator wait (int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1f);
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
				if(!isSet) admob.Admob.Instance().removeBanner();
				break;
		}
	}
	/// <summary>
	/// With num 1, hides the notice after one second. Any other value waits 0.5 s, the length of
	/// the tween back into the hole, then picks a new hole.
	/// </summary>
	IEnumerator wait2 (int num) {
		if (num == 1){
			yield return new WaitForSeconds (1f);
			text.enabled = false;
		}else{
			yield return new WaitForSeconds (0.5f);
			if(!isGuoguan){
				number = (byte)Random.Range(0,3);
				mouse.transform.position = dong[number].transform.position;
				mouse.GetComponent<BoxCollider2D>().enabled = true;
				iTween.MoveTo(mouse, mouse.transform.position+new Vector3(0,height/1280,0), 0.5f);
			}
		}
	}
}
