/*
 * Runs one keypad level scene. It sizes the camera, background and overlays from the screen's
 * pixel size, shows an ad banner, and polls the keypad component on `numpad` until its State reads
 * 1. On that frame Update saves the level as cleared and shows `power`; after that, a single touch
 * on `green`'s collider slides the transition panel back in and loads the next scene. The Escape
 * key and setButton toggle a pull-out menu, and while it is open (`isSet`) Update skips all
 * gameplay input. The coroutine wait plays a sound, pauses one second, then acts on its number.
 */
using UnityEngine;
using System.Collections;

public class L100M : MonoBehaviour {
	
	private float height;
	private float width;
	/// <summary>
	/// True while the pull-out menu is open; Update then ignores touches and keypad state.
	/// </summary>
	private bool isSet = false;
	/// <summary>
	/// Set once the keypad reports State 1; from then on Update only watches for a tap on green.
	/// </summary>
	private bool isGuoguan = false;
	private byte level = 0;
	/// <summary>
	/// 1 while the numpad is open, 0 while it is closed or shrinking; wait2 rereads it so a reopen
	/// within half a second keeps the pad active.
	/// </summary>
	private byte i = 0;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	/// <summary>
	/// Index 0 plays on scene transitions, 1 on button presses, 2 on clearing the level.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];
	public GameObject power;
	public GameObject green;
	public GameObject numpad;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public UnityEngine.UI.Button key_button;
	public GameObject set_button;
	public UnityEngine.UI.Text text;
	private Vector3 wp;
    private Vector2 touchPos;
    private admob.Admob ad;
	
	void Start () {
		level = 100;
		height = Screen.height;
		width = Screen.width;
		// Orthographic size is half the view height in world units, so 100 pixels map to one unit:
		// a 1280-pixel-high screen gives size 6.4, a view 12.8 units tall.
		mainCamera.orthographicSize = height * 0.005f;
		// Scales assume a 384x640 design; on a 768x1280 screen the background scales by 2 on both
		// axes.
		backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
		transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
		//transition
		iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 2f);

		//menu
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		// The menu is parked at x = -width/50, for example -14.4 on a 720-pixel-wide screen, and
		// slides to the origin when opened.
		menu.transform.position = new Vector3(-width / 50f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30,14);

		// 初始化
		admob.Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		// 设置横幅位置
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// With case 4, wait removes the banner after 1 + 7 seconds unless the menu is open by
		// then.
		StartCoroutine(wait(4));


		// An interstitial is loaded now so that it can be shown when the player taps green after
		// clearing.
		ad = admob.Admob.Instance ();
		if(!ad.isInterstitialReady()){
			ad.loadInterstitial();
		}

	}
	
	void Update () {
		if(!isSet){
			if(isGuoguan){
				if(Input.touchCount == 1){
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
						// Disabling the collider stops later frames from matching, so the ad,
						// transition and load start only once.
						green.GetComponent<CircleCollider2D>().enabled = false;
						if(ad.isInterstitialReady()){
							ad.showInterstitial();
						}
						iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
						StartCoroutine(wait(2));
					}
				}
			}
			else{
				if(numpad.GetComponent<L100_keyboard>().State == 1){
					transform.GetComponent<AudioSource>().clip = ac[2];
					transform.GetComponent<AudioSource>().Play();
					// levelState is zero-based, so level 100 sits at index 99; state 2 means
					// cleared and is written to PlayerPrefs only when it changes.
					if(levelData.levelState[level - 1] != 2){
						levelData.levelState[level - 1] = 2;
						PlayerPrefs.SetInt("Level_" + level, 2);
					}
					isGuoguan = true;
					i = 0;
					power.SetActive(true);
				}
			}
		}
		// Escape repeats setButton's toggle without its click sound and works whether or not the
		// level is cleared.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet = true;
				// The keypad button stays disabled while the menu is open.
				key_button.interactable = false;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else{
				isSet = false;
				key_button.interactable = true;
				iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	
	public void setButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else{
			isSet = false;
			key_button.interactable = true;
			iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	public void keyButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		// Opening scales the pad up and activates it at once; closing shrinks it and lets wait2
		// deactivate it half a second later.
		if(i == 0){
			i = 1;
			iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1);
			numpad.SetActive(true);
		}
		else{
			i = 0;
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
			StartCoroutine(wait2(2));
		}
	}
	
	/// <summary>
	/// 1 reloads this level; 2 loads the next one only if its levelState entry, at index level, is
	/// nonzero, and otherwise shows text for a second; 3 loads "menu". The banner is removed in
	/// every case.
	/// </summary>
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		case 1 : iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2 : if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			else{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
				StartCoroutine(wait(num));
			}
			break;
		case 3 : iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// The one-second pause matches the transition panel's one-second move before the load; for
	/// example, case 2 from level 100 loads "level_101".
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1: Application.LoadLevel("level_" + level);
			break;
		case 2 : Application.LoadLevel("level_" + (level + 1));
			break;
		case 3 : Application.LoadLevel("menu");
			break;
		case 4 : yield return new WaitForSeconds(7f);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	
	IEnumerator wait2(int num){
		if(num == 1){
			yield return new WaitForSeconds(1);
			text.enabled = false;
		}
		else{
			yield return new WaitForSeconds(0.5f);
			if(i == 0) numpad.SetActive(false);
		}
	}
}
