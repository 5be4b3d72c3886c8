/*
 * Runs a level that is solved through a separate numeric keypad. keyButton opens and closes the
 * numpad, and Update polls its L67_keyboard component until State becomes 1. On that, it plays a
 * sound, saves progress for this level and the next two, stops the background music, turns on a
 * particle effect and disables the key button. After that, a touch on the green object starts the
 * transition to the next scene. Start fits the view and menu to the screen, and the settings menu
 * (setButton or Escape) pauses play and locks the key button while open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class L67M : MonoBehaviour {

	/// <summary>
	/// 1 while the numpad is open, 0 once keyButton has closed it; wait2 reads it to decide whether
	/// to hide the numpad.
	/// </summary>
	private byte i;//鍵盤計數
	private byte level;//目前關卡
	private float height;//螢幕高度
	private float width;//螢幕寬度
	private bool isGuoguan;//是否過關
	private bool isSet;//設定選單啟動否
	private Vector3 wp;//觸碰位置
	private Vector2 touchPos;//觸碰位置轉換成2D
	public Camera mainCamera;//攝影機
	public GameObject backGround;//背景圖片
	public GameObject transition;//轉場圖片
	public GameObject power;//過關粒子效果
	public GameObject green;//主角
	public GameObject numpad;//數字鍵盤
	public GameObject menu;//設定選單
	public GameObject menuBack;//設定選單背景
	public GameObject UIbar;//設定選單音量bar
	public Button key_button;//物件按鈕
	public GameObject set_button;//設定按鈕
	public Text text;//UI文字物件
	public AudioClip[] ac = new AudioClip[3];//音效


	// Use this for initialization
	void Start ()
	{
		level = 67;//目前關卡
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		//設定背景圖片
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		//設定轉場圖片
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		//設定遊戲選單位置
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		//初始化廣告
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_ID", "ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	// Update is called once per frame
	void Update ()
	{
		//如果設定選單啟動，略過遊戲操作
		if (isSet) {
		} else if (isGuoguan) {
			//如果過關
			//觸控偵測
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				//如果觸碰到綠色物件
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;//物件不可碰撞
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
					StartCoroutine (wait (2));//等候
				}
			}
		} else if (numpad.GetComponent<L67_keyboard> ().State == 1) {
			//如果啟動了按鈕密碼的物件
			transform.GetComponent<AudioSource> ().clip = ac [2];//音效
			// State is read every frame; once it is 1 this block runs one time, because isGuoguan
			// sends later frames to the solved branch.
			transform.GetComponent<AudioSource> ().Play ();
			isGuoguan = true;//過關
			key_button.interactable = false;//按到密碼按鈕削去可以被按的功能
			// Level 67 is stored at index 66 under key Level_67; the next two levels get 1 unless
			// they already hold 2.
			if (levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			if (levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
			}
			if (levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
			}
			//關掉背景音乐
			backGround.transform.GetComponent<AudioSource> ().Stop ();
			//啟用過關粒子效果
			power.SetActive (true);
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
		}
		//android離開鍵設定
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				// The key button is locked while the menu is open and unlocked on close unless
				// the level is solved; setButton must do the same.
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				key_button.interactable = !isGuoguan;
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}

	/// <summary>
	/// 設定按鈕被按下時執行
	/// </summary>
	public void setButton ()
	{
		transform.GetComponent<AudioSource> ().clip = ac [1];//音效
		transform.GetComponent<AudioSource> ().Play ();

		if (!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	/// <summary>
	/// 按鈕密碼被按下時執行
	/// </summary>
	public void keyButton ()
	{
		transform.GetComponent<AudioSource> ().clip = ac [1];//音效
		transform.GetComponent<AudioSource> ().Play ();
		// Opening scales the numpad to full size and activates it at once; closing scales it to
		// 0.1 and deactivates it later through wait2(2).
		if (i == 0) {
			i = 1;
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1);
			numpad.SetActive (true);
		} else {
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
			// Deactivation comes 0.5 seconds into the 1-second shrink, and only if i is still 0,
			// so reopening within that time keeps the numpad.
			StartCoroutine (wait2 (2));
		}
	}

	/// <summary>
	/// 設定選單裡的按鈕執行，
	/// 1. 回到目前關卡
	/// 2. 回到下一關
	/// 3. 回到選關選單
	/// </summary>
	/// <param name="num">Number.</param>
	public void menuButton (int num)
	{
		transform.GetComponent<AudioSource> ().clip = ac [1];//音效
		transform.GetComponent<AudioSource> ().Play ();
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
			StartCoroutine (wait (num));//等候
			break;
		case 2:
			// A next level still at state 0 cannot be entered; the message shows and wait2(1)
			// hides it after 1 second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 (1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
				StartCoroutine (wait (num));//等候
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
			StartCoroutine (wait (num));//等候
			break;
		}
		// The banner is removed for every choice, including a blocked one.
		admob.Admob.Instance ().removeBanner ();
	}

	/// <summary>
	/// 帶有參數的等待方法
	/// 1. 回到目前關卡
	/// 2. 回到下一關
	/// 3. 回到選關選單
	/// 4. 等待廣告
	/// </summary>
	/// <param name="num">Number.</param>
	private IEnumerator wait (int num)
	{
		// The transition clip plays on every call, including the banner timer started in Start.
		transform.GetComponent<AudioSource> ().clip = ac [0];//音效
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel ("menu");
			break;
		case 4:
			// The banner stays 1 + 7 = 8 seconds, then is removed unless the menu, which shows its
			// own banner, is open.
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	/// <summary>
	/// 帶有參數的等待方法
	/// </summary>
	/// <param name="num">Number.</param>
	private IEnumerator wait2 (int num)
	{
		// num picks the job: 1 hides the message text after 1 second, and any other value hides
		// the numpad after 0.5 seconds.
		if (num == 1) {
			yield return new WaitForSeconds (1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds (0.5f);
			// Checking i again keeps visible a numpad that was reopened during the delay.
			if (i == 0) numpad.SetActive (false);
		}
	}
}
