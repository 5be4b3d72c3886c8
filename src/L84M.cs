/*
 * Runs level 84, cleared by typing a number on an on-screen keypad. L84_n fills nine text boxes
 * with random digits at Start and builds the answer from the three row sums. L84_keyboard edits
 * the typed text and sets its State to 1 when Enter matches that answer. L84M polls that State in
 * Update, then saves progress once, swaps the digit grid for the power animation and waits for a
 * tap on the green circle, showing an interstitial first if one is ready. The menu, banner and
 * scene loading work as in the other levels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class L84M : MonoBehaviour {
	private float height,width;
	private byte level;
	/// <summary>
	/// 1 while the keypad is open, 0 while it is closed or closing. wait2(2) reads it to decide
	/// whether to hide the keypad.
	/// </summary>
	private byte i;
	private bool isSet,isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	private admob.Admob ad;
	public Camera mainCamera;
	public GameObject backGround,transition,power,green,numbers,numpad;
	public GameObject menuBack,menu,UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	//按钮音效一二，过关音效
	public AudioClip[] ac = new AudioClip[3];
	// Use this for initialization
	void Start () {
		level = 84;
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
		menu.transform.position = new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30,14);
		//start banner
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		//8秒后关闭横幅广告
		StartCoroutine(wait(4));
		// The interstitial is requested at Start so it may be ready by the green-circle tap. If it
		// is not ready then, the level advances without it.
		ad = admob.Admob.Instance();
		if(!ad.isInterstitialReady())
		{
			ad.loadInterstitial();
		}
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
					//播放广告
					if(ad.isInterstitialReady())
					{
						ad.showInterstitial();
					}
					//转场动画
					iTween.MoveTo(transition,new Vector3(0,0,0),1f);
					//1秒后进入下一关
					StartCoroutine(wait(2));
				}

			}
		}
		//如果按钮按下
		else if(numpad.GetComponent<L84_keyboard>().State == 1)
		{
			//过关音效
			GetComponent<AudioSource>().clip = ac[2];
			// This branch runs once, because isGuoguan set below diverts later frames, and the
			// keypad's State stays 1 from here on.
			GetComponent<AudioSource>().Play();
			//如果最后一关没完成
			if(levelData.levelState[level - 1] != 2)
			{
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
			i = 0;
			//数字文件消灭
			Destroy(numbers);
			//充电动画打开
			power.SetActive(true);
			//面板颜色2级
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//打开菜单
			if(!isSet)
			{
				isSet = true;
				// key_button is disabled while the menu is open so the keypad can't be toggled
				// behind it. Both close paths enable it again.
				key_button.interactable = false;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			//关上菜单
			else
			{
				isSet = false;
				key_button.interactable = true;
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
			key_button.interactable = false;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			key_button.interactable = true;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	//位置按钮事件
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
	//键盘事件
	public void keyButton()
	{
		//播放按钮音效
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		//打开键盘
		if(i == 0)
		{
			i = 1;
			//动画放大
			iTween.ScaleTo(numpad,new Vector3(1,1,0),1f);
			numpad.SetActive(true);
		}
		//关上键盘
		else
		{
			i = 0;
			//动画缩小
			iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);
			StartCoroutine(wait2(2));
		}
	}
	//注意播放声音后过了0.3秒就结束了，因为退出翻文件的速度太快了
	//等待播放声音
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
		switch(num)
		{
		//文字闪烁完毕
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled = false;
			break;
		//键盘消失
		case 2:
			yield return new WaitForSeconds(0.5f);
			// Checking i keeps the keypad if it was reopened during the 0.5-second shrink, for
			// example closed and opened again 0.3 s later.
			if(i == 0) numpad.SetActive(false);
			break;
		}
	}
}
/// <summary>
/// Buttons call key with a digit 0-9, -1 for backspace or 10 for Enter. Enter compares the typed
/// text with the answer held by the L84_n on numbers, and a match sets State to 1 for L84M to read.
/// </summary>
public class L84_keyboard:MonoBehaviour
{
	//信号
	public GameObject numpad,numbers;
	//输入框
	public Text text;
	//状态
	private byte state;
	//获得状态
	public byte State
	{
		get
		{
			return state;
		}
	}
	//键盘-回车
	public void key(int num)
	{
		//播放按钮音效
		GetComponent<AudioSource>().Play();
		switch(num)
		{
			//回退
		case -1:
			// Backspace on empty text does nothing; otherwise it drops the last character.
			if(text.text.Length == 0)
			{

			}
			else
			{
				text.text = text.text.Remove(text.text.Length - 1);
			}
			break;
		case 0:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				// Adding the int appends its decimal digit. Input stops at 10 characters, which
				// fits every possible answer of at most 6.
				text.text += 0;
			}
			break;
		case 1:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 1;
			}
			break;
		case 2:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 2;
			}
			break;
		case 3:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 3;
			}
			break;
		case 4:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 4;
			}
			break;
		case 5:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 5;
			}
			break;
		case 6:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 6;
			}
			break;
		case 7:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 7;
			}
			break;
		case 8:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 8;
			}
			break;
		case 9:
			//限制数字字符位数
			if(text.text.Length < 10)
			{
				text.text += 9;
			}
			break;
		//回车
		case 10:
			//如果文本框中的数字与信号一致
			if(text.text == numbers.GetComponent<L84_n>().Num)
			{
				//标记过关
				state = 1;
				//动画缩小
				iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);
				StartCoroutine(wait());
			}
			//否则数字清空
			else
			{
				// A wrong Enter clears all typed digits, not only the last one.
				text.text = string.Empty;
			}
			break;
		}
	}
	//延迟
	IEnumerator wait()
	{
		//延时0.5秒并使键盘消失
        yield return new WaitForSeconds(0.5f);
		numpad.SetActive(false);
	}
}
/// <summary>
/// Start picks nine digits from 0 to 9, since Random.Range's int upper bound is exclusive, and
/// reads them as three rows of three. Num is the row sums written one after another: rows 3,4,5 /
/// 9,9,1 / 0,0,2 give 12, 19 and 2, so Num is "12192". Each sum is 0 to 27, so Num has 3 to 6
/// characters, and it is empty until Start runs.
/// </summary>
public class L84_n:MonoBehaviour
{
	//记录和
	private int sum;
	//9个数字文本
	public Text[] texts = new Text[9];
	//信号
	private string num = string.Empty;
	//获得这个数字
	public string Num
	{
		get
		{
			return num;
		}
	}
	void Start()
	{
		for(byte i = 0;i < 9;i ++)
		{
			//生成随机数
			byte a = (byte)Random.Range(0,10);
			//数字文本为随机数
			texts[i].text = a.ToString();
			switch(i)
			{
				//第一行求和
			case 0:
			case 1:
			case 2:
				//加起来
				sum += a;
				//第三个数前边的和转换为字符赋值给信号
				if(i == 2)
				{
					// The first row assigns and rows two and three append. sum is reset after each
					// row so the rows stay separate.
					num = sum.ToString();
					//清空
					sum = 0;
				}
				break;
				//第二行求和
			case 3:
			case 4:
			case 5:
				//加起来
				sum += a;
				if(i == 5)
				{
					num += sum;
					//清空
					sum = 0;
				}
				break;
				//同上
			case 6:
			case 7:
			case 8:
				//加起来
				sum += a;
				if(i == 8)
				{
					num += sum;
					//清空
					sum = 0;
				}
				break;
			}
		}
	}
}
