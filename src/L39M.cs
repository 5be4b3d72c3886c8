/*
 * Runs level 39: it fits the camera, background, transition cover and menu to the screen, lets the
 * player drag a power object with one finger, and watches the L39_power component on that object
 * for completion. Update drives the level. While the settings menu is closed, it either waits for
 * a tap on the green object after completion, or records progress once Num reaches 1, or handles
 * dragging. The settings menu, opened by setButton or Escape, toggles isSet, which pauses gameplay
 * input and shows the banner. Scene changes go through the wait coroutine, which plays a sound and
 * loads the scene one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L39M : MonoBehaviour
{
	/// <summary>
	/// Screen size in pixels, cached in Start and reused when the closed menu is moved back
	/// off-screen.
	/// </summary>
	float height, width;

	//如果是true锁定兴奋剂
	bool isSet, isLock, isGuoguan;

	//等级
	byte level;

	/// <summary>
	/// The touch converted to world space; touchPos keeps only x and y for Physics2D.OverlapPoint.
	/// </summary>
	Vector3 wp;
	Vector2 touchPos;

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	/// <summary>
	/// Placed in Start at the top, bottom, left and right edges, in that index order.
	/// </summary>
	public GameObject[] arrows = new GameObject[4];
	public Text text;

	/// <summary>
	/// ac[0] plays on scene changes, ac[1] on button presses and ac[2] when the level is completed.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];

	void Start ()
	{
		//第39关
		level = 39;

		// The camera half-height becomes height/200 world units, so one unit spans 100 pixels;
		// e.g. a 640-pixel screen gives orthographicSize 3.2. The divisions by 200 below rely on
		// this.
		height = Screen.height;
		width = Screen.width;
		//调整视野大小(10字)让它适应屏幕尺寸
		mainCamera.orthographicSize = height * 0.005f;
		//适应屏幕
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		// The cover is scaled to the screen and slid off to the right over 2 seconds to reveal the
		// level; moving it back to the origin later hides the screen before a scene load.
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		//菜单
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		// The menu starts off-screen to the left and is tweened to the origin when opened.
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		//箭头的位置
		arrows [0].transform.position = new Vector3 (0, height / 200 - 0.64f, 0);
		// Screen edges lie at ±height/200 and ±width/200 units; e.g. on 360×640, arrow 0 sits at y
		// = 3.2 − 0.64 = 2.56 and arrow 3 at x = 1.8 − 0.64 = 1.16. The bottom arrow is inset a
		// larger 2 units.
		arrows [1].transform.position = new Vector3 (0, -height / 200 + 2, 0);
		arrows [2].transform.position = new Vector3 (-width / 200 + 0.64f, 0, 0);
		arrows [3].transform.position = new Vector3 (width / 200 - 0.64f, 0, 0);

		// wait(4) removes this banner eight seconds later, unless the menu is open then.
		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	void Update ()
	{
		// All gameplay input is ignored while the settings menu is open.
		if (!isSet)
		{
			if (isGuoguan)
			{
				if (Input.touchCount == 1)
				{
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					//判断绿点是否被点击
					if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos))
					{
						// Disabling the collider keeps a held finger from starting the tween and
						// the load again on later frames.
						green.GetComponent<CircleCollider2D>().enabled = false;
						iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
						StartCoroutine (wait (2));
					}
				}
			}
			//判断是否通关(兴奋剂中心触碰到点)
			else if (power.GetComponent<L39_power> ().Num == 1)
			{
				//音效
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();
				//可玩
				if (levelData.levelState [level - 1] != 2)
				{
					// Index level − 1 is this level and matches key Level_39. This level gets 2,
					// and the next two get 1 unless they are already 2, so an earlier clear is not
					// downgraded; e.g. indices 38, 39 and 40 map to Level_39, Level_40 and
					// Level_41.
					levelData.levelState [level - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				if (levelData.levelState [level] != 2)
				{
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
				}
				if (levelData.levelState [level + 1] != 2)
				{
					levelData.levelState [level + 1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
				}
				// Once this is set, the branch above runs instead, so the sound and the progress
				// writes happen once and Num is no longer read.
				isGuoguan = true;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
			//长按锁定兴奋剂和手指，一直跟踪
			else if (Input.touchCount == 1)
			{
				// Dragging starts only when the finger is over the power collider; after that,
				// isLock keeps the object following the finger even off the collider.
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (!isLock && power.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos))
				{
					isLock = true;
				}
				if (isLock)
				{
					power.transform.position = new Vector3 (touchPos.x, touchPos.y, 0);
				}
				//判断手指是否离开屏幕
				if (Input.GetTouch (0).phase == TouchPhase.Ended)
				{
					// On release the object tweens back to the origin and must be touched again
					// before it can be dragged.
					iTween.MoveTo (power, new Vector3 (0, 0, 0), 0.5f);
					isLock = false;
				}
			}
		}

		//返回键
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape does the same toggle as setButton, without the button sound.
			if (!isSet)
			{
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}

	//设置按钮
	public void setButton ()
	{
		//音效
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		// Opening slides the menu in, rotates the settings button and shows the banner; closing
		// reverses all three and removes the banner.
		if (!isSet)
		{
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	//menu菜单
	//num选择1此关，2下关，3主菜单
	public void menuButton (int num)
	{
		//音效
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		// Cases 1 to 3 cover the screen before wait loads a scene; any other value does nothing
		// here, but the banner is still removed below.
		switch (num)
		{
		//此关
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		//下关
		case 2:
			//判断如果没有通关显示提示
			if (levelData.levelState [level] == 0)
			{
				// levelState[level] is the next level's slot; 0 there shows the hint text for one
				// second instead of loading.
				text.enabled = true;
				StartCoroutine (wait2 (1));
			}
			else
			{
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
				StartCoroutine (wait (num));
			}
			break;
		//主菜单
		case 3:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		}

		admob.Admob.Instance ().removeBanner ();
	}

	//等待函数
	IEnumerator wait (int num)
	{
		//音效
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();

		// This gives the one-second cover tween, started by menuButton or Update, time to finish
		// before the scene changes.
		yield return new WaitForSeconds (1);
		switch (num)
		{
		//本关
		case 1:
			Application.LoadLevel ("level_" + level);
			break;
		//下一关
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		//返回主菜单
		case 3:
			Application.LoadLevel ("menu");
			break;
		//显示广告8秒
		case 4:
			// Together with the first second, this keeps the banner from Start up for eight
			// seconds.
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	//提示函数
	IEnumerator wait2 (int num)
	{
		// Only num 1 is handled: it hides the hint text shown by menuButton.
		yield return new WaitForSeconds (1);
		switch (num)
		{
		//隐藏提示
		case 1:
			text.enabled = false;
			break;
		}
	}
}
