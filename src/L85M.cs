/*
 * Runs level 85, cleared when the L85_b2 component on ball2 reports IsGuoguan. Start sizes the
 * scene from the screen and shows a banner. Update then waits in the open menu, waits for a tap on
 * the green circle after clearing, or polls ball2. On clearing it saves progress once, disables
 * ball1's L85_b1 component and sets the green circle's sorting order to 0. setButton, Escape and
 * menuButton share the menu and scene-loading flow, with wait and wait2 adding the delays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L85M:MonoBehaviour
{
	//当前关卡
	private byte level;
	//屏幕尺寸
	private float height,width;
	//触摸点
	private Vector2 touchPos;
	//真实触摸点
	private Vector3 wp;
	//是否打开菜单
	private bool isSet,isGuoguan;
	//相机
	public Camera mainCamera;
	//各种文件
	public GameObject backGround,transition,green,ball2,ball1,menu,menuBack,UIbar,set_button;
	public Text text;
	//按钮音效一二，过关音效
	public AudioClip[] ac = new AudioClip[3];
	// Use this for initialization
	void Start () {
		//游戏关卡
		level = 85;
		//获取屏幕分辨率
		height = Screen.height;
		width = Screen.width;
		//设置摄像头宽高
		mainCamera.orthographicSize = height*0.005f;
		//设置背景块大小
		backGround.transform.localScale = new Vector3(width/384,height/640,1);
		//转场方框大小
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		//方框动画
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2f);
		//方框归0
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200,height + 200);
		// The menu waits off-screen at x = -width/50, which is -8 for a 400-pixel-wide screen, and
		// every close moves it back there.
		menu.transform.position = new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30,14);
		//start banner
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		// wait(4) removes this banner after 1 + 7 = 8 seconds, unless the menu is open then.
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		//8秒后关闭横幅广告
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () {
		//如果为打开菜单
		if(isSet)
		{

		}
		//如果过关
		else if(isGuoguan)
		{
			//触摸下一关
			if(Input.touchCount == 1)
			{
				// Only a single touch counts. Disabling the green collider on the first hit makes
				// later taps miss, so wait(2) starts once.
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x,wp.y);
				//绿色圆碰撞检测
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					//避免一关多进入下一关
					green.GetComponent<CircleCollider2D>().enabled = false;
					//转场动画
					iTween.MoveTo(transition,new Vector3(0,0,0),1f);
					//1秒后进入下一关
					StartCoroutine(wait(2));
				}

			}
		}
		///如果过关-------------如果为拖动性质
		else if(ball2.GetComponent<L85_b2>().IsGuoguan)
		{
			//过关音效
			GetComponent<AudioSource>().clip = ac[2];
			GetComponent<AudioSource>().Play();
			//如果最后一关没完成
			if(levelData.levelState[level - 1] != 2)
			{
				// For level 85, levelState[84] and Level_85 become 2, and levelState[85]/Level_86
				// and levelState[86]/Level_87 become 1 unless already 2. levelState needs at least
				// level + 2 entries.
				levelData.levelState[level - 1] = 2;
				PlayerPrefs.SetInt("Level_" + level,2);
			}
			//如果下一关没完成
			if(levelData.levelState[level] != 2)
			{
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 1),1);
			}
			//再下一关
			if(levelData.levelState[level + 1] != 2)
			{
				levelData.levelState[level + 1] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 2),1);
			}
			// Later frames stop at the cleared-state branch, so this block runs once.
			isGuoguan = true;
			//不可拖动
			ball1.GetComponent<L85_b1>().enabled = false;
			//面板颜色2级
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		//菜单操作
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//打开菜单
			if(!isSet)
			{
				isSet = true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			//关上菜单
			else
			{
				isSet = false;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	//菜单按钮事件
	public void setButton()
	{
		//播放按钮音效
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if(!isSet)
		{
			isSet = true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	//菜单按钮事件
	public void menuButton(int num)
	{
		//播放按钮音效
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch(num)
		{
		case 1:
			//转场动画
			iTween.MoveTo(transition,new Vector3(0,0,0),1f);
			//1秒后重新进入本关
			StartCoroutine(wait(num));
			break;
		case 2:
			//如果下一关没完成
			if(levelData.levelState[level] == 0)
			{
				// A next level still at 0 stays locked: the text shows for one second and no scene
				// loads.
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			else
			{
				//转场动画
				iTween.MoveTo(transition,new Vector3(0,0,0),1f);
				//1秒后进入下一关
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			//转场动画
			iTween.MoveTo(transition,new Vector3(0,0,0),1f);
			//1秒后返回菜单
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	//等待
	IEnumerator wait(int num)
	{
		//播放按钮音效
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		//转场加载进入下一关
        yield return new WaitForSeconds(1);
		switch(num)
		{
		case 1:
			// The scene name is built from level, for example level_85 to restart and level_86 for
			// the next level.
			Application.LoadLevel("level_"+level);
			break;
		case 2:
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			//暂停7秒再关闭广告
			yield return new WaitForSeconds(7);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	//等待闪烁
	IEnumerator wait2(int num)
	{
		//暂停一会
        yield return new WaitForSeconds(1);
		switch(num)
		{
			//文字闪烁完毕
		case 1:
			text.enabled = false;
			break;
		}
	}
}
