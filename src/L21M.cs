/*
 * Runs a gear puzzle. Holding the gear turns it and a second gear, and pressing the button adds
 * the gear's current L21_Gear.Flag to a running sum. Three presses totalling 6 solve the level,
 * after which tapping green loads the next scene. Update handles the menu gate, then the green
 * tap, then the solve check and touch input; Escape and setButton toggle the slide-in menu and
 * banner. All sounds share one AudioSource, so each Play replaces the last clip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L21M : MonoBehaviour {

	//全局变量
	private float height;
	private float width;
	private byte level;
	/// <summary>
	/// Button presses in the current attempt; sum holds the total of their Flag values.
	/// </summary>
	private byte count;
	/// <summary>
	/// What the current touch started on: 0 nothing, 1 the gear, 2 the button.
	/// </summary>
	private byte mark;
	private byte sum;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp; 
	private Vector2 touchPos;

	//节点变量
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject button;
	public GameObject gear;
	public GameObject gearB;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	/// <summary>
	/// Clip 3 is the looping gear sound; 0 is for scene changes, 1 for clicks, 2 for the solve.
	/// </summary>
	public AudioClip[] ac = new AudioClip[4];

	void Start () {
		level = 21;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2f);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		admob.Admob ad=admob.Admob.Instance();
		ad.initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		ad.showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
	}
	
	void Update () {
		if(isSet){
			
		}else if(isGuoguan){
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x,wp.y);
				if (green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1f);
					StartCoroutine(wait(2));
				}
			}
		}else{
			// Checked before touches are read, so a winning third press is seen on the next frame.
			// Any three Flag values totalling 6 pass, for example 1+2+3 or 2+2+2.
			if(count==3&&sum==6){
				transform.GetComponent<AudioSource>().clip=ac[2];
				transform.GetComponent<AudioSource>().Play();
				isGuoguan=true;
				// For level 21 this marks index 20 and Level_21 as solved, and sets indices 21 and
				// 22 (Level_22, Level_23) to 1 unless they are already 2.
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
				green.GetComponent<SpriteRenderer>().sortingOrder=0;
				green.GetComponent<CircleCollider2D>().enabled=true;
				// Removing the button ends further presses, leaving the newly enabled green
				// collider as the way forward.
				Destroy(button);
			}else{
				if(Input.touchCount == 1){
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x,wp.y);
					if(gear.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
						mark=1;
						// The gear sound starts only when the shared source is silent, so a click
						// that is still sounding delays it to a later frame.
						if(!transform.GetComponent<AudioSource>().isPlaying){
							transform.GetComponent<AudioSource>().clip=ac[3];
							transform.GetComponent<AudioSource>().loop=true;
							transform.GetComponent<AudioSource>().Play();
						}
						// Rotation is in degrees per second via deltaTime; gearB turns half as
						// fast in the opposite direction.
						gear.transform.Rotate(0,0,40*Time.deltaTime);
						gearB.transform.Rotate(0,0,-20*Time.deltaTime);
					}
					if(button.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
						mark=2;
						button.GetComponent<SpriteRenderer>().color=new Color32(200,200,200,255);
					}
					// Any drag off the gear cancels the press, so only a touch that ends without
					// moving counts as a button press; a drag over the gear keeps it turning and its
					// sound playing.
					if(Input.GetTouch(0).phase==TouchPhase.Moved && gear.GetComponent<CircleCollider2D>()!=Physics2D.OverlapPoint(touchPos)){
						if(mark==1){
							transform.GetComponent<AudioSource>().Stop();
							transform.GetComponent<AudioSource>().loop=false;
						}else if(mark==2){
							button.GetComponent<SpriteRenderer>().color=new Color32(255,255,255,255);
						}
						mark=0;
					}
					if(Input.GetTouch(0).phase==TouchPhase.Ended){
						if(mark==1){
							transform.GetComponent<AudioSource>().Stop();
							transform.GetComponent<AudioSource>().loop=false;
						}else if(mark==2){
							// The Flag read at release time is what counts, so the gear must
							// already rest on one of its marked colliders when the button is let
							// go.
							transform.GetComponent<AudioSource>().clip=ac[1];
							transform.GetComponent<AudioSource>().Play();

							button.GetComponent<SpriteRenderer>().color=new Color32(255,255,255,255);
							count++;
							sum+=gear.GetComponent<L21_Gear>().Flag;
						}
						mark=0;
					}
				}
			}
			// After three presses with the wrong total, a fourth press makes count 4 and is
			// dropped here along with the sum. For example, after 1,1,1 any further press starts
			// over from zero.
			if(count>3){
				count=0;
				sum=0;
			}
		}
		// Same toggle as setButton but without the click sound.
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
			// A zero state means the next level is locked, so the hint text shows for a second
			// instead.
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
		admob.Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Plays clip 0 and waits a second. Cases 1 to 3 then load a scene by name; case 4 waits 7 more
	/// seconds and removes the banner unless the menu is open.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip=ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);
		switch(num){
		case 1://当前关卡L21
			Application.LoadLevel("level_"+(level));
			break;
		case 2://下一关L22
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
	
	IEnumerator wait2(){
		yield return new WaitForSeconds(1f);
		text.enabled=false;
	}
}
