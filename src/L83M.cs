/*
 * Runs level 83, where five letter objects are dragged by touch onto their matching targets. Start
 * sizes the camera, background and overlays from the screen resolution and shows a banner. Update
 * then handles one of three states: the open menu, which blocks all touches; the cleared state,
 * waiting for a tap on the green circle; or dragging letters until all five L83_n components
 * report State 1, which saves progress and switches to the cleared state. Escape and setButton
 * toggle the menu, while menuButton, wait and wait2 handle delayed scene loads, banner removal and
 * the locked-level message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class L83M : MonoBehaviour {
	private float height,width;
	/// <summary>
	/// Number of this level. It is the 1-based suffix of the PlayerPrefs keys and, minus one, the
	/// zero-based index into levelData.levelState.
	/// </summary>
	private byte level;
	private byte flag;
	/// <summary>
	/// isSet stays true while the menu is open. isGuoguan is set once on clearing. isLock keeps the
	/// same letter under the finger for the rest of a touch, with flag holding that letter's index
	/// into letters.
	/// </summary>
	private bool isSet,isGuoguan,isLock;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public GameObject backGround,transition,green,b1,b2;
	public GameObject[] letters,circles;
	public GameObject menuBack,menu,UIbar,set_button;
	public Text text;
	//按钮音效一二，过关音效
	public AudioClip[] ac = new AudioClip[3];

	// Use this for initialization
	void Start () {
		level = 83;
		//获取屏幕分辨率
		height = Screen.height;
		// Every size below follows the pixel resolution. The camera half-height is height*0.005
		// world units, so 640 px gives 3.2, and the /384 and /640 scales equal 1 on a 384x640
		// screen.
		width = Screen.width;
		//设置摄像头宽高
		mainCamera.orthographicSize = height*0.005f;
		//设置背景块大小
		backGround.transform.localScale = new Vector3(width/384,height/640,1);
		//2个圆的大小
		b1.transform.localScale = new Vector3(width/384,height/640,1);
		b2.transform.localScale = new Vector3(width/384,height/640,1);
		//处理bug
		b1.transform.Translate(0,height*0.005f,0);
		b1.transform.Translate(0,-height*0.005f,0);
		//转场方框大小
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		//方框动画
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2f);
		//方框归0
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200,height + 200);
		menu.transform.position = new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30,14);
		//start banner
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		// wait(4) removes this banner after 1 + 7 = 8 seconds, unless the menu is open then and is
		// showing its own banner.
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
		///如果过关-------------如果游戏
		else if(letters[0].GetComponent<L83_1>().State == 1 && letters[1].GetComponent<L83_2>().State == 1 && letters[2].GetComponent<L83_3>().State == 1 && letters[3].GetComponent<L83_4>().State == 1 && letters[4].GetComponent<L83_5>().State == 1)
		{
			//过关音效
			GetComponent<AudioSource>().clip = ac[2];
			// This branch runs in one frame only, because it sets isGuoguan and later frames stop
			// at the cleared-state branch above.
			GetComponent<AudioSource>().Play();
			//如果最后一关没完成
			if(levelData.levelState[level - 1] != 2)
			{
				// levelState is zero-based and the keys are 1-based. For level 83, levelState[82]
				// and Level_83 become 2, and levelState[83]/Level_84 and levelState[84]/Level_85
				// become 1 unless they already hold 2.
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
			isGuoguan = true;
			//上面的字回到原点
			for(byte i = 0;i < letters.Length;i ++)
			{
				iTween.MoveTo(letters[i],circles[i].transform.position,1f);
			}
			//中间的2个圆移动关闭
			iTween.MoveTo(b1,b1.transform.position + new Vector3(0,1.3f,0),1f);
			iTween.MoveTo(b2,b2.transform.position - new Vector3(0,1.3f,0),1f);
			StartCoroutine(wait2(2));
		}
		//如果是移动字
		else if(Input.touchCount == 1)
		{
			//触摸点
			wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			//二维坐标
			touchPos = new Vector2(wp.x,wp.y);
            //如果锁定为首次选择字母
            if(isLock == false)
			{
                //遍历字母
                for (byte i = 0; i < letters.Length; i++)
				{
                    //碰撞检测
                    if (letters[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
					{
						// The touch that picks a letter also runs the drag and release below, so a
						// one-frame tap lets go of it.
						flag = i;
						// Letters are tested in array order and the first hit wins. While isLock
						// holds, later frames of the touch skip this search.
						isLock = true;
						break;
					}
				}
            }
            //如果锁定，不是首次选择字母
            if (isLock == true)
			{
				//移动字母到触摸处
				letters[flag].transform.position = new Vector3(touchPos.x,touchPos.y,0);
			}
			//如果为手指移开
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				isLock = false;
			}
		}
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
		// 1 reloads this level, 2 goes to the next one and 3 loads the menu scene. Any other value
		// only plays the sound and removes the banner.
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
				// A next level still at state 0 is locked, so the message shows for one second and
				// no scene loads.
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
	//注意播放声音后过了0.3秒就结束了，因为退出翻文件的速度太快了
	//等待播放声音
	IEnumerator wait(int num)
	{
		//播放按钮音效
		GetComponent<AudioSource>().clip = ac[0];
		// This part runs at once inside StartCoroutine, so ac[0] replaces the ac[1] clip the
		// caller has just set on the same AudioSource.
		GetComponent<AudioSource>().Play();
		//转场加载进入下一关
        yield return new WaitForSeconds(1);
		// Scene names are level_ plus a number, so 83 restarts level_83 and advances to level_84.
		switch(num)
		{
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
		//绿色物体打开碰撞
		case 2:
			green.GetComponent<CircleCollider2D>().enabled = true;
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			break;
		}
	}
}
/// <summary>
/// State is 1 while this letter's trigger stays on the collider named co. Any trigger exit, from
/// any collider, resets it to 0, and the next OnTriggerStay2D restores it if co is still touched.
/// L83_2 to L83_5 repeat this with ci, ca, cn and cw.
/// </summary>
public class L83_1:MonoBehaviour
{
	//U字母的状态
	private byte state;
	//过关状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//移动到C中
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "co")
		{
			state = 1;
		}
	}
	//移出C
	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
public class L83_2:MonoBehaviour
{
	//U字母的状态
	private byte state;
	//过关状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//移动到C中
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "ci")
		{
			state = 1;
		}
	}
	//移出C
	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
public class L83_3:MonoBehaviour
{
	//U字母的状态
	private byte state;
	//过关状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//移动到C中
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "ca")
		{
			state = 1;
		}
	}
	//移出C
	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
public class L83_4:MonoBehaviour
{
	//U字母的状态
	private byte state;
	//过关状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//移动到C中
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "cn")
		{
			state = 1;
		}
	}
	//移出C
	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
public class L83_5:MonoBehaviour
{
	//U字母的状态
	private byte state;
	//过关状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//移动到C中
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.name == "cw")
		{
			state = 1;
		}
	}
	//移出C
	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
