/*
 * Runs level 32, where the player tilts the device to roll a ball and L32_ball reports State 2
 * once it reaches the end block the required way. Start does the same screen fitting, banner and
 * cover setup as the other levels and also preloads an interstitial. Update saves progress once
 * State turns 2, then waits for a tap on green, which shows the interstitial if it is loaded and
 * loads level 33. FixedUpdate applies tilt force until the level is cleared and stops while the
 * menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class L32M : MonoBehaviour {
	private float height; private float width;
	private byte level;
	private admob.Admob ad;
	private bool isSet; private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3] ;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject ball;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	/// <summary>
	/// Zero gravity leaves the tilt force from FixedUpdate as the only push on the ball; the
	/// setting is global to 2D physics, not tied to this scene's objects.
	/// </summary>
	void Awake(){Physics2D.gravity = new Vector2(0f,0f);}
	void Start () {
		level = 32;
		height = Screen.height; width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1f);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1f);
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200f , height + 200f);
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30f, 14f);
		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID",
		                                   "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait(4));
		// The instance is cached here because Update reuses it to show the interstitial when green
		// is tapped.
		ad = admob.Admob.Instance ();
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
	}
	
	void Update () {
		if (!isSet && isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;
					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					StartCoroutine (wait(2));
				}
			}
		} else if (!isSet && ball.GetComponent<L32_ball> ().State == 2) {
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			if(levelData.levelState[level - 1] != 2){
				levelData.levelState[level - 1] = 2;
				PlayerPrefs.SetInt("Level_" + level,2);
			}
			if(levelData.levelState[level] != 2){
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 1),1);
			}
			if(levelData.levelState[level + 1] != 2){
				levelData.levelState[level + 1] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 2),1);
			}
			isGuoguan = true;
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
				iTween.RotateTo(set_button, new Vector3(0f,0f,90f),1f);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
				iTween.RotateTo(set_button, new Vector3(0f,0f,-90f),1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	void FixedUpdate(){
		if (isSet) {
			return;
		}
		if (!isGuoguan) {
			// wp is reused as a scratch vector whose z stays 0 and is dropped when passed to
			// AddForce. A tilt reading of (0.3, -0.5) pushes the ball with force (3, -5) each
			// physics step.
			wp = Vector2.zero;
			wp.x = Input.acceleration.x;
			wp.y = Input.acceleration.y;
			ball.GetComponent<Rigidbody2D>().AddForce(wp * 10f);
		}
	}
	public void setButton()
	{
		transform.GetComponent<AudioSource> ().clip = ac[1];
		transform.GetComponent<AudioSource> ().Play();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
			iTween.RotateTo(set_button, new Vector3(0f,0f,90f),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
			iTween.RotateTo(set_button, new Vector3(0f,0f,-90f),1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	public void menuButton(int num)
	{
		transform.GetComponent<AudioSource> ().clip = ac[1];
		transform.GetComponent<AudioSource> ().Play();
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait(num));
			break;
		case 2:
			// Index 32 of levelState is level 33; while it is 0 the text is shown for one second
			// instead of loading.
			if(levelData.levelState[level] == 0)
			{
				text.enabled = true; 
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
				StartCoroutine (wait(num));
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait(num));
			break;
		}
		admob.Admob.Instance ().removeBanner ();
	}
	
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource> ().clip = ac[0];
		transform.GetComponent<AudioSource> ().Play();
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
			// With the first one-second wait, this removes the banner shown in Start about 8
			// seconds after load, unless the menu is open.
			yield return new WaitForSeconds(7f);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	/// <summary>
	/// Only num 1 does anything: it hides the text one second after menuButton showed it.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		}
	}
}
