/*
 * Runs level 29, a grid of thirty number buttons. The buttons method counts presses of the
 * nineteen buttons listed as correct, revealing and disabling each, while any of the other eleven
 * buttons clears the count and restores the grid. Update watches for the count reaching 19, then
 * records progress in levelData and PlayerPrefs and waits for a tap on green to load the next
 * level. The menu, Escape key, banner timing and scene loads after one second work as in the other
 * level controllers; this level preloads no interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L29M : MonoBehaviour {
	float height;	//屏幕高度
	float width;	//屏幕宽度
	byte level;		//关卡数
	/// <summary>
	/// Number of correct buttons pressed since the last reset; 19 clears the level.
	/// </summary>
	byte count;		//数字按钮状态
	bool isSet;		//设置按钮
	bool isGuoguan;	//过关
	Vector3 wp;		//世界坐标
	Vector2 touchPos;	//二维坐标
	public Camera mainCamera;	//摄像机
	public GameObject backGround;	//背景
	public GameObject transition;	//过场
	public GameObject power;	//电门
	public GameObject green;	//绿电野猪
	public GameObject group;	//数字组
	public GameObject menuBack;	//菜单背景
	public GameObject menu;		//菜单
	public GameObject UIbar;	//UI的topBar
	public GameObject set_button;	//右上角的设置按钮
	public Text text;	//文本
	public AudioClip[] ac=new AudioClip[3];
	/// <summary>
	/// Indexed by the number passed to buttons; the switch covers 0 to 29, so all thirty slots are
	/// used by the reset loop.
	/// </summary>
	public GameObject[] butts=new GameObject[30];

	/****初始化****/
	void Start () {
		level = 29;	//关卡数
		height = Screen.height;	//屏幕高度
		width = Screen.width;	//屏幕宽度

		/****初始化游戏****/
		mainCamera.orthographicSize=height*0.005f;	//摄像机大小
		// Scale follows the screen, so a 768x1280 screen doubles the background on both axes.
		backGround.transform.localScale=new Vector3(width/384,height/640,1);	//背景
		transition.transform.localScale=new Vector3(width/350,height/640,1);	//过场
		/****过场动画2秒****/
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);	//菜单背景大小
		menu.transform.position=new Vector3(-width/50,0,0);	//菜单初位置
		/****UI的一些参数****/
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);	//topBar的宽度

		/****广告初始化****/
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER,0);
		// wait(4) removes the banner after 8 seconds unless the menu is open.
		StartCoroutine("wait",4);
	}

	/****数据更新****/
	void Update () {
		//进入设置菜单
		if(isSet){}
		//过关前的数据监控
		else if(!isGuoguan){
			// Each correct button is disabled once pressed, so it counts only once and 19 means
			// all of them were hit.
			if(count==19){
				transform.GetComponent<AudioSource>().clip=ac[2];	//gem clip
				transform.GetComponent<AudioSource>().Play();	//gem play
				//过关处理
				isGuoguan=true;
				//更新关卡解锁状态
				if(levelData.levelState[level-1]!=2){levelData.levelState[level-1]=2;PlayerPrefs.SetInt("Level_"+level,2);}
				if(levelData.levelState[level]!=2){levelData.levelState[level]=1;PlayerPrefs.SetInt("Level_"+(level+1),1);}
				if(levelData.levelState[level+1]!=2){levelData.levelState[level+1]=1;PlayerPrefs.SetInt("Level_"+(level+2),1);}
				//过关处理
				power.SetActive(true);
				// Removing the grid after the clear stops further presses from changing count.
				Destroy(group);
				green.GetComponent<SpriteRenderer>().sortingOrder=0;
			}
		}
		/****过关后****/
		else {
			//过关时可以点击模特进下一关
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);	//得到世界坐标
				touchPos=new Vector2(wp.x,wp.y);	//得到二维坐标
				// OverlapPoint is null over empty space, so only a tap on green's collider
				// matches.
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					// Disabled so a held touch cannot start the transition again on later frames.
					green.GetComponent<CircleCollider2D>().enabled=false;
					//过场动画
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine("wait",2);
				}
			}
		}

		/**********按下返回键和UI中的左上角的点击一样的效果**********/
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet=true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER,0);
			}
			else{
				isSet=false;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
				Admob.Instance().removeBanner();
			}
		}
	}

	/****菜单按钮效果****/
	public void setButton(){
		//音效
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet=true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER,0);
		}
		else{
			isSet=false;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
			Admob.Instance().removeBanner();
		}
	}
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip=ac[1];	//click clip
		transform.GetComponent<AudioSource>().Play();	//click play
		//四个按钮
		switch(num){
		case 1://重启
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine("wait",num);
			break;
		case 2://下一关
			// Slot level is the next level; 0 means locked, so the message shows for a second.
			if(levelData.levelState[level]==0){	//说对不起的提示
				text.enabled=true;
				StartCoroutine("wait2");
			}
			else{
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine("wait",num);
			}
			break;
		case 3://退出
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine("wait",num);
			break;
		}
		//去掉广告
		Admob.Instance().removeBanner();
	}

	/****数字按钮的效果****/
	//只有当count到19时才能过关
	public void buttons(int number){
		//音效
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();

		// Numbers outside 0 to 29 match no case and only play the click.
		switch(number){
		//从0开始加到19
		case 0:case 4:case 5:case 6:case 8:case 9:case 10:case 12:case 14:case 16:case 17:case 18:
		case 20:case 22:case 24:case 25:case 26:case 28:case 29:
			count++;
			butts[number].GetComponentInChildren<Text>().enabled=true;	//显示该数字
			butts[number].GetComponentInChildren<Button>().interactable=false;	//禁用该按钮
			break;
		//当按下这些数字按钮时，重置状态
		case 1:case 2:case 3:case 7:case 11:case 13:case 15:
		case 19:case 21:case 23:case 27:
			count=0;
			for(byte i=0;i<butts.Length;i++){
				butts[i].GetComponentInChildren<Text>().enabled=false;
				butts[i].GetComponentInChildren<Button>().interactable=true;
			}
			break;
		}
	}

	/****延时方法****/
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip=ac[0];	//slide clip
		transform.GetComponent<AudioSource>().Play();	//slide play
		// The one-second delay lets the curtain cover the screen before the scene loads.
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:Application.LoadLevel("level_"+level);break;//重启
		case 2:Application.LoadLevel("level_"+(level+1));break;//下一关
		case 3:Application.LoadLevel("menu");break; //退出
		// Reached only from Start; keeps the banner if the menu is showing.
		case 4:yield return new WaitForSeconds(7);if(!isSet) Admob.Instance().removeBanner();break; //去掉广告
		}
	}
	IEnumerator wait2(){
		yield return new WaitForSeconds(1);
		text.enabled=false;	//隐藏提示
	}
}
