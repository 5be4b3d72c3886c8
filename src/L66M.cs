/*
 * Runs a level that is solved by making the green sprite fully opaque. The player drags the white
 * object sideways, and the vertical part of each drag adds to the green sprite's alpha. Every
 * frame removes a little alpha, and lifting the finger sets it to 0. When Update finds alpha at 1,
 * it saves progress for this level and the next two. A later touch on the green object shows the
 * interstitial loaded in Start, if it is ready, before the transition loads the next scene. Start
 * also fits the view to the screen, and the settings menu (setButton or Escape) pauses play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L66M : MonoBehaviour
{

	private float height;//螢幕高度
	private float width;//螢幕寬度
	private byte level;//目前關卡
	private bool isSet;//設定選單啟動否
	private bool isGuoguan;//是否過關
	/// <summary>
	/// Set once the single touch overlaps the white object and cleared when that touch ends; while
	/// set, moves keep steering the object even after the finger leaves it.
	/// </summary>
	private bool isLock;//滑桿操作上鎖否
	private Vector3 touchMove;//觸控變化距離
	private Vector3 wp;//觸碰位置
	private Vector2 touchPos;//觸碰位置轉換成2D
	/// <summary>
	/// Cached in Start so Update can check and show the interstitial requested there.
	/// </summary>
	private admob.Admob ad;//廣告物件
	public Camera mainCamera;//攝影機
	public GameObject backGround;//背景圖片
	public GameObject transition;//轉場圖片
	public GameObject green;//主角
	public GameObject white;//白色兔子物件
	public GameObject menuBack;//設定選單背景
	public GameObject menu;//設定選單
	public GameObject UIbar;//設定選單音量bar
	public GameObject set_button;//設定選單按鈕
	public Text text;//UI文字物件
	public AudioClip[] ac = new AudioClip[3];//音效


	// Use this for initialization
	void Start ()
	{
		level = 66;//目前關卡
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
		//下一關的廣告
		ad = admob.Admob.Instance ();
		// Requests an interstitial only if none is ready, so one may be available when the player
		// leaves the level.
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}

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
					//如果廣告準備好，且未輸出，不可輸出狀態
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
					StartCoroutine (wait (2));//等候
				}
			}
		} else if (green.GetComponent<SpriteRenderer> ().color.a >= 1) {
			//如果隱形物體的壓克力板顏色透明度為1時
			transform.GetComponent<AudioSource> ().clip = ac [2];//音效
			transform.GetComponent<AudioSource> ().Play ();
			// The PlayerPrefs key number is the array index plus one; the next two levels get 1
			// unless they already hold 2.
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
			// The flag keeps this block to one run and moves touch handling to the solved branch
			// above.
			isGuoguan = true;
			// Enables the green collider so the OverlapPoint test in the solved branch can find
			// it.
			green.GetComponent<Collider2D> ().enabled = true;
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
		} else {
			//觸控偵測
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				//如果沒上鎖且觸碰到白色兔子物件
				if (!isLock && white.GetComponent<BoxCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					isLock = true;//滑桿上鎖

				}
				//如果已上鎖
				if (isLock) {
					//觸控滑動時
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						// deltaPosition is the finger's movement in pixels since the last frame; x
						// drives the white object and y feeds the green alpha.
						touchMove = Input.GetTouch (0).deltaPosition;//觸控上下左右狀態
						// A 50-pixel sideways move shifts the white object by 1 world unit.
						white.transform.Translate (touchMove.x * 0.02f, 0, 0);//控制物件水平移動
						//控制物件移動上下限
						if (white.transform.position.x < -1.6) {
							white.transform.position = new Vector3 (-1.6f, white.transform.position.y, 0);
						} else if (white.transform.position.x > 1.6) {
							white.transform.position = new Vector3 (1.6f, white.transform.position.y, 0);
						}
						//隱形物體的壓克力板顏色透明度增加設定
						green.GetComponent<SpriteRenderer> ().color += new Color32 (0, 0, 0, (byte)touchMove.y);
					}
					//觸控停止時
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						isLock = false;//滑桿解鎖
						//隱形物體的壓克力板被玩家設定為隱形物體
						green.GetComponent<SpriteRenderer> ().color = new Color32 (255, 255, 255, 0);
					}
				}
			}
			//隱形物體的壓克力板隨著時間經過，自動逐漸變透明
			if (green.GetComponent<SpriteRenderer> ().color.a > 0)
				green.GetComponent<SpriteRenderer> ().color -= new Color32 (0, 0, 0, 1);
		}
		//android離開鍵設定
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Same toggle as setButton, without the click sound.
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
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
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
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
			// A next level still at state 0 blocks the jump: the message shows and wait2 hides it
			// after 0.5 seconds.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 ());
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
			// The byte level joins the string as digits, giving "level_66"; case 2 gives
			// "level_67".
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel ("menu");
			break;
		case 4:
			// With the first wait, the banner stays 8 seconds, then goes unless the menu is open.
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}


	}

	/// <summary>
	/// 等待方法
	/// </summary>
	private IEnumerator wait2 ()
	{
		yield return new WaitForSeconds (0.5f);
		text.enabled = false;
	}
}
