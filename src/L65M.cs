/*
 * Runs one puzzle level. Start fits the camera, background, transition image and settings menu to
 * the screen. Each frame Update then checks four press counters that the scene's buttons build
 * through buttons(). When the counters read 2, 4, 5 and 7, it plays a sound, saves progress for
 * this level and the next two, and disables the buttons. After that, a touch on the green object
 * starts the transition, and the wait coroutine loads the next scene. While the settings menu is
 * open (through setButton or the Escape key), Update skips all play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L65M : MonoBehaviour
{

	private float height;//螢幕高度
	private float width;//螢幕寬度
	/// <summary>
	/// Used as this scene's number and as an index into levelData.levelState, where index level - 1
	/// is this level and indices level and level + 1 are the next two.
	/// </summary>
	private byte level;//目前關卡
	private bool isSet;//設定選單啟動否
	private bool isGuoguan;//是否過關
	public Camera mainCamera;//攝影機
	public GameObject backGround;//背景圖片
	public GameObject transition;//轉場圖片
	public GameObject green;//主角
	public GameObject menuBack;//設定選單背景
	public GameObject menu;//設定選單
	public GameObject UIbar;//設定選單音量bar
	public GameObject set_button;//設定選單按鈕
	public Text text;//UI文字物件
	/// <summary>
	/// One press counter per button 0 to 3; buttons() lets a counter grow only while the counter
	/// before it holds its target value.
	/// </summary>
	private byte[] num = new byte[4];//密碼陣列
	private Vector3 wp;//觸碰位置
	private Vector2 touchPos;//觸碰位置轉換成2D
	public AudioClip[] ac = new AudioClip[3];//音效
	public Button[] butt = new Button[4];//物件按鈕


	// Use this for initialization
	void Start ()
	{
		level = 65;//目前關卡
		height = Screen.height;
		width = Screen.width;
		// Ties the view to screen height: a 1280-pixel-high screen gives an orthographic size of
		// 6.4 world units.
		mainCamera.orthographicSize = height * 0.005f;
		//設定背景圖片
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		//設定轉場圖片
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		// Moves the transition image to x = width / 80 (9 units on a 720-pixel-wide screen) over 2
		// seconds; each scene change later moves it back to the origin before loading.
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		//設定遊戲選單位置
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		// Parks the menu to the left, at x = -14.4 on a 720-pixel-wide screen; opening the menu
		// moves it to the origin and closing returns it here.
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		//初始化密碼
		for (byte i = 0; i < 4; i++) {
			num [i] = 0;
		}
		//初始化廣告
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_ID", "ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Case 4 of wait keeps the banner up for 8 seconds in all, then removes it unless the
		// settings menu is open by then.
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
				// Only a single-finger touch counts; the world point is cut to 2D so
				// Physics2D.OverlapPoint can test it against the green object's collider.
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				//如果觸碰到綠色物件
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					// Disabling the collider stops later frames of the same touch from starting
					// the transition and coroutine again.
					green.GetComponent<CircleCollider2D> ().enabled = false;//物件不可碰撞
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
					StartCoroutine (wait (2));//等候
				}
			}
		} else if (num [0] == 2 && num [1] == 4 && num [2] == 5 && num [3] == 7) {
			//如果輸入的密碼符合
			transform.GetComponent<AudioSource> ().clip = ac [2];//音效
			transform.GetComponent<AudioSource> ().Play ();
			// Setting this flag sends later frames to the touch branch above, so this save block
			// runs once per solve.
			isGuoguan = true;//過關
			// The PlayerPrefs key number is one higher than the array index, so index 64 is saved
			// as Level_65.
			if (levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			// The next two levels get 1 unless they already hold 2, so a finished level is never
			// lowered; menuButton refuses the next level while its state is 0.
			if (levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
			}
			if (levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
			}
			// Disabling the Button components stops further clicks from calling buttons() and
			// changing the counters after the solve.
			for (byte i = 0; i < butt.Length; i++) {
				butt [i].enabled = false;
			}
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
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

		// The int parameter hides the counter array field here, so the switch and wait(num) use
		// the menu choice, not the code.
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);//轉場
			StartCoroutine (wait (num));//等候
			break;
		case 2:
			// A next level still at state 0 cannot be entered; the message text is shown and wait2
			// hides it after 1 second instead of loading.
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
		// The banner is removed for every choice, including the blocked next-level case.
		admob.Admob.Instance ().removeBanner ();
	}

	/// <summary>
	/// 輸入密碼的時候執行。
	///0狀態 -> 2狀態 -> 4狀態 -> 5狀態 ->7狀態 -> -> 0狀態 
	///任何不符合會重置為0狀態
	/// </summary>
	/// <param name="number">Number.</param>
	public void buttons (int number)
	{
		transform.GetComponent<AudioSource> ().clip = ac [1];//音效
		transform.GetComponent<AudioSource> ().Play ();
		// Example: pressing button 0 twice, button 1 four times, button 2 five times and button 3
		// seven times leaves the counters at 2, 4, 5, 7, which Update sees on the next frame.
		switch (number) {
		case 0:
			// A third press of button 0 clears all counters, so num[0] runs 0, 1, 2 and then
			// everything resets.
			if (num [number] == 2) {
				for (byte i = 0; i < 4; i++) {
					num [i] = 0;
				}
			} else {
				num [number]++;
				if (num [number] > 2) {
					num [number] = 0;
				}
			}
			break;
		case 1:
			// Button 1 counts only once button 0 is at 2; pressing it too early, or a fifth time,
			// clears every counter.
			if (num [0] == 2) {
				num [number]++;
				if (num [number] > 4) {
					for (byte i = 0; i < 4; i++) {
						num [i] = 0;
					}
				}
			} else {
				for (byte i = 0; i < 4; i++) {
					num [i] = 0;
				}
			}
			break;
		case 2:
			// Same rule one step on: button 2 needs num[1] at 4 and clears all counters on its
			// sixth press.
			if (num [1] == 4) {
				num [number]++;
				if (num [number] > 5) {
					for (byte i = 0; i < 4; i++) {
						num [i] = 0;
					}
				}
			} else {
				for (byte i = 0; i < 4; i++) {
					num [i] = 0;
				}
			}
			break;
		case 3:
			// Button 3 needs num[2] at 5; its eighth press clears all counters.
			if (num [2] == 5) {
				num [number]++;
				if (num [number] > 7) {
					for (byte i = 0; i < 4; i++) {
						num [i] = 0;
					}
				}
			} else {
				for (byte i = 0; i < 4; i++) {
					num [i] = 0;
				}
			}
			break;
		}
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
		
		// Every call plays the transition clip first, including the banner timer started in Start.
		transform.GetComponent<AudioSource> ().clip = ac [0];//音效
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1);

		switch (num) {
		case 1:
			// The byte level joins the string as digits, giving "level_65"; case 2 gives
			// "level_66".
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel ("menu");
			break;
		case 4:
			// The banner stays 1 + 7 = 8 seconds in all; the isSet check keeps it while the menu,
			// which shows its own banner, is open.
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
		yield return new WaitForSeconds (1);
		text.enabled = false;
	}
}
