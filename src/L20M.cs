/*
 * Runs a keypad-lock scene: a key button opens and closes a numpad, and when the numpad's
 * L20_keyboard reports State 1 the level is saved as solved. On solving, the white overlay and the
 * keypad toggle are disabled, and tapping green loads the next scene. Start fits the scene to the
 * screen, shows a banner and preloads an interstitial that the green tap shows if it is ready.
 * Update checks isSet, then isGuoguan, then the keypad state, so the solve step runs once and only
 * Escape is handled while the menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L20M : MonoBehaviour {

	//全局变量
	private byte i;
	private byte level;
	private float height;
	private float width;
	private bool isGuoguan;
	private bool isSet;
	private Vector3 wp; 
	private Vector2 touchPos;
	/// <summary>
	/// Cached Admob instance that Update uses to check for and show the interstitial.
	/// </summary>
	private admob.Admob ad;

	//节点变量
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject white;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public Button key_Button;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	void Start () {
		level = 20;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		// The white overlay is stretched like transition and hidden once the code is accepted.
		white.transform.localScale=new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2f);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		ad=admob.Admob.Instance();
		ad.initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		ad.showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
		ad=admob.Admob.Instance();
		// Requests an interstitial only when none is ready, so the green tap later has one to
		// show.
		if(!ad.isInterstitialReady()){
			ad.loadInterstitial();
		}
	}
	
	void Update () {
		if(isSet){

		}else if(isGuoguan){
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x,wp.y);
				if (green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled=false;
					// The interstitial is shown only if it has finished loading; the transition
					// and scene change go ahead either way.
					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}
					iTween.MoveTo(transition,new Vector3(0,0,0),1f);
					StartCoroutine(wait(2));
				}
			}
		}else if(numpad.GetComponent<L20_keyboard>().State==1){
			transform.GetComponent<AudioSource>().clip=ac[2];
			transform.GetComponent<AudioSource>().Play();
			// Zero-based levelState against one-based keys: for level 20 this marks index 19 and
			// Level_20 as solved, and sets indices 20 and 21 (Level_21, Level_22) to 1 unless they
			// are already 2.
			if(levelData.levelState[level-1]!=2){
				levelData.levelState[level-1]=2;
				PlayerPrefs.SetInt("Level_"+(level),2);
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
			// Locks the keypad toggle; the menu toggles turn it back on only while isGuoguan is
			// false.
			key_Button.interactable=false;
			white.SetActive(false);
			green.GetComponent<CircleCollider2D>().enabled=true;
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){//菜单栏有没有弹出
				isSet=true;
				// The keypad toggle is locked while the menu is open and unlocked when it closes,
				// unless the level is solved.
				key_Button.interactable=false;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}else{
				isSet=false;
				key_Button.interactable=!isGuoguan;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}

	//setButton按钮按下
	public void setButton(){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet){//菜单栏有没有弹出
			isSet=true;
			key_Button.interactable=false;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}else{
			isSet=false;
			key_Button.interactable=!isGuoguan;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
			admob.Admob.Instance().removeBanner();
		}
	}

	//开锁按钮
	public void keyButton(){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		// Opening starts the grow to full scale and activates the numpad; closing shrinks it to
		// 0.1 over a second and deactivates it through wait2 after half a second.
		if(i==0){
			i=1;
			iTween.ScaleTo(numpad,new Vector3(1,1,0),1f);
			numpad.SetActive(true);
		}else{
			i=0;
			iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);
			StartCoroutine(wait2(2));
		}
	}

	//菜单栏各个按钮
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		case 1://跳到当前关卡
			iTween.MoveTo(transition,new Vector3(0,0,0),1f);
			StartCoroutine(wait(num));
			break;
		case 2://跳到下一关
			// A zero state means the next level is locked, so only the hint text shows.
			if(levelData.levelState[level]==0){
				text.enabled=true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo(transition,new Vector3(0,0,0),1f);
				StartCoroutine(wait(num));
			}
			break;
		case 3://回到主菜单
			iTween.MoveTo(transition,new Vector3(0,0,0),1f);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}

	//切换场景前继续播放音乐及跳转场景
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip=ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);
		switch(num){
		case 1://当前关卡L20
			Application.LoadLevel("level_"+(level));
			break;
		case 2://下一关L21
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3://菜单
			Application.LoadLevel("menu");
			break;
		case 4://广告消失
			// Removes the banner about 8 seconds after Start unless the menu is open at that
			// moment.
			yield return new WaitForSeconds(7f);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}

	//提示语显示时间
	IEnumerator wait2(int num){
		// A num of 1 hides the hint text after a second; any other value handles the numpad
		// closing.
		if(num==1){
			yield return new WaitForSeconds(1f);
			text.enabled=false;
		}else{
			yield return new WaitForSeconds(0.5f);
			// Deactivates only if the numpad is still closed, so reopening it within the half
			// second keeps it active.
			if(i == 0) numpad.SetActive(false);
		}
	}
}
