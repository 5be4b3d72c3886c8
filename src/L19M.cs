/*
 * Runs a puzzle scene. Five on-screen buttons must be pressed in order. Once they are, the level
 * is saved as solved to levelData and PlayerPrefs, and tapping the green object loads the next
 * scene. Start fits the camera and art to the screen and shows a banner ad. Update is gated by
 * isSet and isGuoguan: while the menu is open, only Escape is handled; otherwise it checks for the
 * solve and then waits for the green tap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L19M : MonoBehaviour {

	//全局变量
	private float height;
	private float width;
	private byte level;
	/// <summary>
	/// Presses made in the current attempt; buttons compares it with the pressed button's number.
	/// </summary>
	private byte count;
	/// <summary>
	/// Presses that landed in their right position; reaching 5 solves the level.
	/// </summary>
	private byte num;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp; 
	private Vector2 touchPos;

	//节点变量
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	/// <summary>
	/// All clips play through the one AudioSource on this object, so each Play replaces whatever
	/// was sounding: index 0 before scene changes, 1 for clicks, 2 for the solve.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];
	public GameObject[] butt = new GameObject[5];

	void Start () {
		level = 19;
		height = Screen.height;
		width = Screen.width;
		// Ties the view to pixel height: a 640-pixel-tall screen gives an orthographic size of
		// 3.2, so 6.4 world units from top to bottom.
		mainCamera.orthographicSize=height*0.005f;
		// Scale is 1 at 384 by 640 pixels; other screens stretch each axis separately.
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2f);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		// The menu waits off screen at x = -width/50 (-9.6 on a 480-pixel-wide screen) and slides
		// to 0 when opened.
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		admob.Admob ad=admob.Admob.Instance();
		ad.initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		ad.showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Case 4 hides the banner about 8 seconds later unless the menu is open at that moment.
		StartCoroutine(wait(4));
	}

	void Update () {
		if(isSet){

		}else if(!isGuoguan){
			// Runs once: isGuoguan becomes true here, so later frames take the tap branch instead.
			if(num==5){
				transform.GetComponent<AudioSource>().clip=ac[2];
				transform.GetComponent<AudioSource>().Play();
					isGuoguan=true;
					// levelState is zero-based while PlayerPrefs keys are one-based. For level 19
					// this sets index 18 and key Level_19 to 2 (solved), then sets indices 19 and
					// 20 (Level_20, Level_21) to 1 unless they are already 2.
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
					for(byte i=0;i<butt.Length;i++){
						Destroy(butt[i]);
					}
					power.SetActive(true);
					green.GetComponent<SpriteRenderer>().sortingOrder=0;
			}
		}else{
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				// Only a single touch that lands on the green collider counts; disabling the
				// collider stops further taps from starting the transition again.
				if (green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1f);
					StartCoroutine(wait(2));
				}
			}
		}
		// Same toggle as setButton but without the click sound: the banner is shown while the menu
		// is open and removed when it closes.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){//菜单栏有没有弹出
				isSet=true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}else{
				isSet=false;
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
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}else{
			isSet=false;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
			admob.Admob.Instance().removeBanner();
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
			// A zero state means the next level is still locked, so only the hint text appears,
			// for one second.
			if(levelData.levelState[level]==0){
				text.enabled=true;
				StartCoroutine(wait2());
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
		// The banner is removed after any menu choice, including an unmatched number.
		admob.Admob.Instance().removeBanner();
	}

	//五个按钮按下后检测
	public void buttons(int number){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		// Each press advances count, so button n only scores when it is the nth press. Pressing
		// 1,2,3,4,5 brings num to 5. Pressing 1 then 3 fails the count==3 test and resets both to
		// 0, so the next press starts a fresh attempt.
		count++;
		switch(number){
		case 1:
			if(count==1)
				num+=1;
			else{
				count=0;
				num=0;
			}
			break;
		case 2:
			if(count==2)
				num+=1;
			else{
				count=0;
				num=0;
			}
			break;
		case 3:
			if(count==3)
				num+=1;
			else{
				count=0;
				num=0;
			}
			break;
		case 4:
			if(count==4)
				num+=1;
			else{
				count=0;
				num=0;
			}
			break;
		case 5:
			if(count==5)
				num+=1;
			else{
				count=0;
				num=0;
			}
			break;
		}
	}

	//切换场景前继续播放音乐及跳转场景
	IEnumerator wait(int num){
		// Every case, including the ad timer, plays clip 0 and waits a second before acting.
		transform.GetComponent<AudioSource>().clip=ac[0];
			transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);
		switch(num){
		case 1://当前关卡L19
			Application.LoadLevel("level_"+(level));
			break;
		case 2://下一关L20
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3://菜单
			Application.LoadLevel("menu");
			break;
		case 4://广告消失
			yield return new WaitForSeconds(7f);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}

	//提示语显示时间
	IEnumerator wait2(){
		yield return new WaitForSeconds(1f);
		text.enabled=false;
	}
}
