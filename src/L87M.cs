/*
 * Runs level 87. The shape wu and the collider wuC spin together while L87_w on wuC reports no
 * contact, and the five buttons in but stay locked until the spin stops. The player must then
 * press keys 1 to 5 in ascending order, or in descending order when flag is 1. A wrong press
 * resets count and calls shuffle, which picks a new flag and rotates col. When count reaches 5,
 * progress is saved, wu is destroyed and the green circle is shown; tapping it loads level_88. The
 * menu, ads and scene loading repeat L86M's logic.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L87M : MonoBehaviour {
	public Camera mainCamera;
	public AudioClip[] ac=new AudioClip[3];
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject wuC;
	public GameObject col;
	public GameObject wu;
	public GameObject buttons;
	public Button[] but;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	byte level=87;
	byte count;
	byte flag;
	byte number;
	float height;
	float width;
	bool isGuoguan;
	bool isSet;
	bool isBut;
	Vector3 wp;
	Vector2 touchPos;

	void Start () {
		level=87;

		height=Screen.height;
		width=Screen.width;

		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/267,height/400,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);

		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);//过渡动画

		//菜单大小
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		//菜单位置
		menu.transform.position=new Vector3(-width/50,0,0);
		//UIbar大小
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);

		shuffle();

		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);

		//广告
		StartCoroutine(wait(4));
	}

	void Update () {
		if (isSet){
		}else if(isGuoguan){//如果通关，生成绿色圆
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){//发起碰撞检测
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait(2));
				}
			}
		}else if(count==5){//如果通关，设置通关数据，生成绿色圆，结束无心的旋转
			GetComponent<AudioSource> ().clip=ac[2];
			GetComponent<AudioSource> ().Play ();
			// Same unlock rule as level 86: Level_87 becomes 2, and Level_88 and Level_89 become 1
			// unless they are already 2.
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
			// Removing wu stops its spin; isGuoguan then keeps Update in the tap branch above.
			Destroy(wu);
			isGuoguan=true;
			power.SetActive(true);
			// The tap check above relies on OverlapPoint returning this collider, so it must be
			// enabled here.
			green.GetComponent<CircleCollider2D>().enabled=true;
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}else if(wuC.GetComponent<L87_w>().State==0){//如果无心未与三角形碰撞，无心和底色开始旋转,UI按钮禁用
			// isBut makes the disabling loop run once per spin. The loop indexes 0 to 4, so but
			// must hold at least five buttons.
			if(!isBut){
				for(byte j=0;j<5;j++){
					if(but[j].interactable){
						but[j].interactable=false;
					}
				}
				isBut=true;
			}
			// The spin is 1 degree per frame, so its speed depends on the frame rate; flag 1
			// reverses both objects together.
			if(flag==0){
				wu.transform.Rotate (0,0,1);
				wuC.transform.Rotate (0,0,1);
			}else{
				wu.transform.Rotate (0,0,-1);
				wuC.transform.Rotate (0,0,-1);
			}
		}else{//无心与三角形碰撞停止旋转,ui按钮解禁
			// Buttons are re-enabled once, on the first frame after a spin stops, and then isBut
			// is cleared.
			if(isBut){
				for(byte j=0;j<5;j++){
					but[j].interactable=true;
				}
			}
			isBut=false;
		}
		//菜单
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet=true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
			}else{
				isSet=false;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}

	//菜单功能
	public void setButton(){
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		if(!isSet){
			isSet=true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		}else{
			isSet=false;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
			admob.Admob.Instance().removeBanner();
		}
	}

	//数字键
	public void wuxingKey(int num){
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		// count is incremented before the check, so the n-th press must be key n when flag is 0
		// and key 6 - n when flag is 1. For example, after one correct press count becomes 2,
		// which expects key 2 when flag is 0 and key 4 when flag is 1.
		if(flag==0){
			switch (num) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				count++;
				if(count==num){

				}else{
					// A miss reshuffles, which can flip flag and so change the required order for
					// the retry.
					count=0;
					shuffle();
				}
				break;
			}
		}else{
			switch (num) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				count++;
				if(count==6-num){

				}else{
					count=0;
					shuffle();
				}
				break;
			}
		}
	}

	//菜单按钮
	public void menuButton(int num){
		GetComponent<AudioSource> ().clip=ac[1];
		GetComponent<AudioSource> ().Play ();
		switch (num) {
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait(num));
			break;
		case 2:
			// levelState[87] holds Level_88; while it is 0 only the hint text flashes.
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
		admob.Admob.Instance().removeBanner();
	}

	void shuffle(){
		// Both rotations are zeroed first, so col's new angle is absolute rather than added to the
		// old one.
		buttons.transform.rotation=Quaternion.Euler(0,0,0);
		col.transform.rotation=Quaternion.Euler(0,0,0);
		flag= (byte) Random.Range (0, 2);
		// Integer Random.Range excludes its upper bound, so flag is 0 or 1 and number is 1 to 4,
		// which the switch fully covers.
		number= (byte) Random.Range (1, 5);
		switch(number){
		case 1:
		case 2:
		case 3:
		case 4:
			if(flag==0){
				// Each step is 72 degrees, a fifth of a turn: number 3 gives 216 degrees, or -216
				// when flag is 1.
				col.transform.rotation=Quaternion.Euler(0,0,72 * number);
			}else{
				col.transform.rotation=Quaternion.Euler(0,0,-72 * number);
			}
			break;
		}
	}

	/// <summary>
	/// Case 1 reloads level_87, case 2 loads level_88, case 3 loads the menu scene, and case 4
	/// removes the start banner after 8 seconds unless the menu is open.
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
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}

	/// <summary>
	/// Only num 1 has an effect: the locked-level hint disappears after one second.
	/// </summary>
	IEnumerator wait2(int num){
		if(num==1){
			yield return new WaitForSeconds(1);
			text.enabled=false;
		}
	}
}
