/*
 * Runs level 64, where a code must be typed on a pop-up number pad: keyButton opens and closes the
 * pad, and Update polls the pad's L64_keyboard component until its State turns 1. Then it saves
 * progress, disables the key button, activates power and waits for a tap on green, which shows an
 * interstitial if one is ready and loads the next scene via wait. isSet, toggled by Escape or
 * setButton, opens the slide-in menu and banner, and key_button stays disabled while the menu is
 * open or the level is solved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L64M : MonoBehaviour {
	private byte i;
	private byte level;
	private float height;
	private float width;
	private bool isGuoguan;
	private bool isSet;
	private Vector3 wp;
	private Vector2 touchPos;
	private Admob ad;
	public AudioClip[] ac = new AudioClip[3];
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject numpad;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	
	void Start () {
		level = 64;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width/384f, height/640f, 1f);
		transition.transform.localScale = new Vector3(width/350f, height/640f, 1f);
		iTween.MoveTo(transition, new Vector3(width/80f, 0, 0), 2f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width/50f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

		Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		// An interstitial is requested here if none is loaded, for the tap that advances.
		if(!ad.isInterstitialReady())
			ad.loadInterstitial();
	}

	void Update () {
		if(isSet && !Input.GetKeyDown(KeyCode.Escape))
			return;
		if(isGuoguan) {
			if(Input.touchCount == 1) 
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// Comparing against OverlapPoint's single result means only a tap on green's
				// collider counts; the collider is then disabled so the load starts once.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					if(ad.isInterstitialReady())
						ad.showInterstitial();
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(2));
				}
			}
		}
		else if(numpad.GetComponent<L64_keyboard>().State == 1) {
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			isGuoguan = true;
			key_button.interactable = false;

			// levelState uses 0-based indices and PlayerPrefs keys 1-based ones: level 64 is
			// marked 2, and levels 65 and 66 become 1 unless already 2.
			if(levelData.levelState[level-1] != 2) {
				levelData.levelState[level-1] = 2;
				PlayerPrefs.SetInt("Level_" + level, 2);
			}
			if(levelData.levelState[level] != 2) {
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_" + (level+1), 1);
			}
			if(levelData.levelState[level+1] != 2) {
				levelData.levelState[level+1] = 1;
				PlayerPrefs.SetInt("Level_" + (level+2), 1);
			}

			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(!isSet) {
				isSet = true;
				key_button.interactable = false;
				iTween.MoveTo(menu, new Vector3(0,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}
			else {
				isSet = false;
				// Closing the menu re-enables the key button only if the level is not yet solved.
				key_button.interactable = !isGuoguan;
				iTween.MoveTo(menu, new Vector3(-width/50f, 0, 0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
				Admob.Instance().removeBanner();
			}
		}
	}
	
	//设置按钮
	public void setButton() {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo(menu, new Vector3(0,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}
		else {
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo(menu, new Vector3(-width/50f, 0, 0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
			Admob.Instance().removeBanner();
		}
	}

	//方块按钮
	public void keyButton() {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		// i tracks whether the pad is open: 0 closed, 1 open.
		if(i == 0) {
			i = 1;
			iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1f);
			numpad.SetActive(true);
		}
		else {
			i = 0;
			// Closing shrinks the pad to 0.1 over 1 second; wait2(2) deactivates it after 0.5
			// seconds.
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1f);
			StartCoroutine(wait2(2));
		}
	}

	//菜单按钮（重玩，下一关， 选关）
	public void menuButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch (num) {
			case 1:{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(num));
				break;
			}
			case 2:{
				// levelState[64] is the next level's entry; while it is 0 the scene change is
				// refused and the text shows for one second.
				if(levelData.levelState[level] == 0) {
					text.enabled = true;
					StartCoroutine(wait2(1));
				}
				else {
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(num));
				}
				break;
			}
			case 3:{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(num));
				break;
			}
		}
		Admob.Instance().removeBanner();
	}

	IEnumerator wait(int num) {
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);
		switch (num){
			case 1:
				Application.LoadLevel("level_" + level);
				break;
			case 2:
				Application.LoadLevel("level_" + (level + 1));
				break;
			case 3:
				Application.LoadLevel("menu");
				break;
			case 4: {
				// With the first second this removes the banner 8 seconds after Start unless the
				// menu is open.
				yield return new WaitForSeconds(7f);
				if(!isSet) Admob.Instance().removeBanner();
				break;
			}
		}
	}

	IEnumerator wait2(int num) {
		switch (num){
			case 1:{
				yield return new WaitForSeconds(1f);
				text.enabled = false;
				break;
			}
			// Any num other than 1, here 2 from keyButton, lands in default.
			default:{
				yield return new WaitForSeconds(0.5f);
				// Checking i again keeps the pad active if keyButton reopened it during the
				// half-second wait.
				if(i == 0) numpad.SetActive(false);
				break;
			}
		}
	}
}
