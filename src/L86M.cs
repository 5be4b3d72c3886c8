/*
 * Runs level 86. It scales the camera and sprites to the screen, slides the transition panel aside
 * and shows a banner ad, then polls the L86_keyboard on numpad until its State becomes 1. On
 * success it saves unlock progress to levelData and PlayerPrefs, shows power and brings the green
 * circle to the front. Tapping the green circle shows an interstitial if one is ready and loads
 * the next level. Escape and setButton toggle the same slide-in menu through the shared isSet
 * flag, and menuButton with wait handles reloading, moving on and returning to the menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L86M : MonoBehaviour {
	public Camera mainCamera;
	public AudioClip[] ac=new AudioClip[3];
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
	byte i;
	byte level;
	float height;
	float width;
	bool isGuoguan;
	bool isSet;
	Vector3 wp;
	Vector2 touchPos;
	Admob ad;

	void Start () {
		level=86;
		height=Screen.height;
		width=Screen.width;
		// Orthographic size is half the view height in world units, so 640 pixels give 3.2 units
		// each way, which is 200 pixels per unit.
		mainCamera.orthographicSize=height*0.005f;
		// At 384x640 the background scale is exactly 1; on other screens each axis stretches
		// separately.
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		// The panel slides to x = width/80 over 2 seconds; every scene change first moves it back
		// to 0.
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		//菜单大小
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		//菜单位置
		menu.transform.position=new Vector3(-width/50,0,0);
		//UIbar大小
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);

		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);

		//广告
		StartCoroutine(wait(4));
		ad=Admob.Instance();
		if(!ad.isInterstitialReady()){
			ad.loadInterstitial();
		}
	}

	void Update () {
		// While the menu is open, gameplay input is skipped and only the Escape check below runs.
		if (isSet){
		}else if(isGuoguan){
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){//发起碰撞检测
					// Disabling the collider makes later touches miss it, so the ad and scene load
					// fire once.
					green.GetComponent<CircleCollider2D>().enabled=false;
					//全屏广告
					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait(2));
				}
			}
		}else{
			// Once isGuoguan is set this branch stops running, so the success block executes a
			// single time.
			if(numpad.GetComponent<L86_keyboard>().State==1){
				GetComponent<AudioSource> ().clip=ac[2];
				GetComponent<AudioSource> ().Play ();
				// levelState counts from 0 while the PlayerPrefs keys count from 1. For level 86,
				// index 85 (Level_86) becomes 2, and indices 86 and 87 (Level_87, Level_88) become
				// 1 unless they are already 2.
				if(levelData.levelState[level-1]!=2){
					levelData.levelState[level-1]=2;
					PlayerPrefs.SetInt("Level_"+level,2);
				}
				if(levelData.levelState[level]!=2){
					levelData.levelState[level]=1;
					PlayerPrefs.SetInt("Level_"+(level+1),1);
				}
				if(levelData.levelState[level+1]!=2){
					levelData.levelState[level+1]=1;
					PlayerPrefs.SetInt("Level_"+(level+2),1);
				}
				isGuoguan=true;
				key_button.interactable=false;
				power.SetActive(true);
				green.GetComponent<SpriteRenderer>().sortingOrder=0;
			}
		}
		//菜单
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet=true;
				key_button.interactable=false;
				iTween.MoveTo(menu,new Vector3(0,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}else{
				isSet=false;
				// The key button comes back only if the level is not yet cleared.
				key_button.interactable=!isGuoguan;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
				Admob.Instance().removeBanner();
			}
		}
	}
	//菜单按钮
	public void setButton(){
		// Same toggle as the Escape branch in Update plus a click sound; because both share isSet,
		// either one can close a menu the other opened.
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		if(!isSet){
			isSet=true;
			key_button.interactable=false;
			iTween.MoveTo(menu,new Vector3(0,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}else{
			isSet=false;
			key_button.interactable=!isGuoguan;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
			Admob.Instance().removeBanner();
		}
	}

	//显示数字键
	public void keyButton(){
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		// i records whether the numpad is shown. Closing it scales it down, and wait2(2)
		// deactivates it after 0.5 s only if i is still 0, so reopening it in between keeps it
		// visible.
		if(i==0){
			i=1;
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1);
			numpad.SetActive(true);
		}else{
			i=0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
			StartCoroutine(wait2(2));
		}
	}
	//菜单功能
	public void menuButton(int num){
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		switch (num) {
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait(num));
			break;
		case 2:
			// levelState[level] is the next level's entry (Level_87); while it is 0 the jump is
			// refused and the hint text shows for one second.
			if(levelData.levelState[level]==0){
				text.enabled = true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait(num));
			break;
		}
		// The banner is removed after every button, including a refused case 2.
		Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Cases 1 to 3 load this level, the next level or the menu scene after a one-second delay that
	/// matches the transition move. Case 4 comes only from Start.
	/// </summary>
	IEnumerator wait(int num){
		GetComponent<AudioSource> ().clip=ac[0];
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			Application.LoadLevel("level_"+level);
			break;
		case 2:
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if(!isSet) Admob.Instance().removeBanner();
			break;
		}
	}
	//提示
	IEnumerator wait2(int num){
		if(num==1){
			yield return new WaitForSeconds(1);
			text.enabled=false;
		}else{
			yield return new WaitForSeconds(0.5f);
			if(i == 0) numpad.SetActive(false);
		}
	}
}
