/*
 * Runs a level in which a vertical swipe moves the girl and boy objects together, and a numeric
 * keypad decides when the level is won. Update reads the keypad component's State every frame.
 * Once it reads 1, progress is saved, the pair is destroyed, the key button is disabled, power is
 * shown, and a tap on green then loads the next scene. Settings, banners and scene loads work
 * through setButton, menuButton and wait. key_button stays disabled while settings are open and
 * after the win.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class L27M : MonoBehaviour {
	private float height;
	private float width;
	private byte level = 27;
	/// <summary>
	/// Keypad toggle: 1 while open, 0 while closed or closing. wait2 reads it before hiding numpad.
	/// </summary>
	private byte i = 0;
	private bool isSet = false;
	private bool isGuoguan = false;
	private Vector3 wp;
	private Vector2 touchPos;
	/// <summary>
	/// Finger movement since the last frame, in screen pixels.
	/// </summary>
	private Vector2 touchMove;
	public Camera mainCamera;
	public GameObject backGround,transition,power,green,head,input,girl,boy,numpad,menuBack,menu,UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];
	
	// Use this for initialization
	void Start () {
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height*0.005f;
		
		backGround.transform.localScale = new Vector3(width/384, height/640, 1);
		transition.transform.localScale = new Vector3(width/350, height/640, 1);
		iTween.MoveTo(transition, new Vector3(width/80,0,0), 2f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width+200, height+200);
		menu.transform.position = new Vector3(-width/50,0,0);
		
		// The header and input bars are 24 pixels wider than the screen.
		head.GetComponent<RectTransform>().sizeDelta = new Vector2(width+24, 150);
		input.GetComponent<RectTransform>().sizeDelta = new Vector2(width+24, 230);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30, 14);
		
		admob.Admob.Instance().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		// wait(4) removes the start banner about eight seconds in, unless settings are open then.
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () {
		if(isSet){
			
		}else if(isGuoguan){
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// Only green's collider counts. Disabling it keeps the held touch from starting
				// the load again.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition,new Vector3(0,0,0), 1f);
					StartCoroutine(wait(2));
				}
			}
		}else{
			// State turns 1 when the keypad accepts its code.
			if(numpad.GetComponent<L27_keyboard>().State == 1){
				GetComponent<AudioSource>().clip = ac[2];
				GetComponent<AudioSource>().Play();
				// For level 27 this writes Level_27 = 2, Level_28 = 1 and Level_29 = 1; slots
				// already at 2 stay at 2.
				if(levelData.levelState[(level)-1] != 2){
					levelData.levelState[(level)-1] = 2;
					PlayerPrefs.SetInt("Level_"+level,2);
				}
				if(levelData.levelState[level] != 2){
					levelData.levelState[level] = 1;
					PlayerPrefs.SetInt("Level_"+(level+1),1);
				}
				if(levelData.levelState[(level+1)] != 2){
					levelData.levelState[(level+1)] = 1;
					PlayerPrefs.SetInt("Level_"+(level+2),1);
				}
				// isGuoguan is set before girl and boy are destroyed, so the drag branch that uses
				// them never runs again.
				isGuoguan = true;
				Destroy(girl);
				Destroy(boy);
				// The key button stays off after the win, because closing settings restores it to
				// !isGuoguan.
				key_button.interactable = false;
				power.SetActive(true);
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}else{
				if(Input.touchCount == 1){
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					// Only the Moved phase is used for the delta. Each pixel of vertical swipe is
					// 0.02 world units, so a 50-pixel swipe gives 1 unit.
					if(Input.GetTouch(0).phase == TouchPhase.Moved){
						touchMove = Input.GetTouch(0).deltaPosition;
						if(girl.transform.position.y < 30.5){
							girl.transform.Translate(0,touchMove.y*0.02f,0);
							boy.transform.Translate(0,touchMove.y*0.02f,0);
						}
						if(girl.transform.position.y > 0){
							girl.transform.Translate(0,touchMove.y*0.02f,0);
							boy.transform.Translate(0,touchMove.y*0.02f,0);
						}
					}
				}
				// Clamps the girl's y to the range 0 to 30.5 and gives the boy the same bound,
				// since the pair move as one.
				if(girl.transform.position.y >= 30.5){
					girl.transform.position = new Vector3(girl.transform.position.x, 30.5f, girl.transform.position.z);
					boy.transform.position = new Vector3(boy.transform.position.x, 30.5f, boy.transform.position.z);
				}
				if(girl.transform.position.y <= 0){
					girl.transform.position = new Vector3(girl.transform.position.x, 0, girl.transform.position.z);
					boy.transform.position = new Vector3(boy.transform.position.x, 0, boy.transform.position.z);
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet = true;
				// The keypad button is disabled while settings are open, so it can't be pressed
				// behind the menu.
				key_button.interactable = false;
				iTween.MoveTo(menu,new Vector3(0,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0,0,90), 1f);
				admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
			}else{
				isSet = false;
				key_button.interactable = !isGuoguan;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0,0,-90), 1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	/// <summary>
	/// Toggles the settings menu and the banner with it. On closing, the keypad button is
	/// re-enabled only if the level isn't won yet.
	/// </summary>
	public void setButton(){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo(menu,new Vector3(0,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0,0,90), 1f);
			admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		}else{
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0,0,-90), 1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// Takes 1 to replay, 2 for the next scene and 3 for the menu. Next is refused, with the text
	/// shown for one second, while levelState[level] is 0. The banner is removed for any num.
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
	/// Opens the keypad by activating it and scaling it to full size, or shrinks it to a tenth and
	/// lets wait2(2) deactivate it half a second later.
	/// </summary>
	public void keyButton(){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(i == 0){
			i = 1;
			iTween.ScaleTo(numpad, new Vector3(1,1,0), 1f);
			numpad.SetActive(true);
		}else{
			i = 0;
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f,0), 1f);
			StartCoroutine(wait2(2));
		}
	}
	/// <summary>
	/// Plays ac[0] for every num, then loads the scene after one second; case 4 waits seven more
	/// seconds and only clears the banner.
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
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	/// <summary>
	/// The closing path checks i again, so reopening the keypad within that half second leaves it
	/// active.
	/// </summary>
	private IEnumerator wait2(int num){
		if(num == 1){
			yield return new WaitForSeconds(1);
			text.enabled = false;
		}else{
			yield return new WaitForSeconds(0.5f);
			if(i == 0) numpad.SetActive(false);
		}
	}
}
