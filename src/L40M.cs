/*
 * Runs level 40: it fits the camera, background and menu to the screen, opens and closes a numpad
 * from a key button, and watches the L40_keyboard component on that numpad. Update waits for State
 * to become 1, records progress, then waits for a tap on the green object. Before loading the next
 * level, it shows an interstitial ad if one is ready. The settings menu toggles isSet, which
 * pauses gameplay input and disables the key button. Scene changes go through the wait coroutine
 * one second after it starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class L40M : MonoBehaviour
{
	float height, width;

	bool isSet, isGuoguan;

	//等级
	byte i = 0, level;

	Vector3 wp;
	Vector2 touchPos;

	/// <summary>
	/// Cached in Start; it loads the interstitial there and shows it on the green tap.
	/// </summary>
	admob.Admob ad;

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	/// <summary>
	/// Disabled while the menu is open and after completion, so the numpad can't be toggled then.
	/// </summary>
	public Button key_button;
	public GameObject set_button;
	public Text text;

	public AudioClip[] ac = new AudioClip[3];

	void Start ()
	{
		//第40关
		level = 40;

		// The camera half-height becomes height/200 world units, which is 100 pixels per unit;
		// e.g. 640 pixels give orthographicSize 3.2.
		height = Screen.height;
		width = Screen.width;
		//调整视野大小(10字)让它适应屏幕尺寸
		mainCamera.orthographicSize = height * 0.005f;
		//适应屏幕
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		// This slides the cover off to the right over 2 seconds; moving it back to the origin
		// later hides the screen before a load.
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		//菜单
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);

		// wait(4) removes this banner eight seconds later, unless the menu is open then.
		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));

		// The interstitial is requested now so it may be ready when the level is cleared; if it is
		// not ready then, the tap goes on without it.
		ad = admob.Admob.Instance();
		if (!ad.isInterstitialReady())
		{
			ad.loadInterstitial();
		}
	}

	void Update ()
	{
		if (!isSet)
		{
			//是否通关了
			if (isGuoguan)
			{
				if (Input.touchCount == 1)
				{
					wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
					touchPos = new Vector2 (wp.x, wp.y);
					//判断手指是否点到绿点
					if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos))
					{
						// Disabling the collider keeps a held finger from repeating the ad, the
						// tween and the load.
						green.GetComponent<CircleCollider2D>().enabled = false;
						if (ad.isInterstitialReady())
						{
							ad.showInterstitial ();
						}
						iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
						StartCoroutine (wait (2));
					}
				}
			}
			//密码是否正确
			else if (numpad.GetComponent<L40_keyboard> ().State == 1)
			{
				//音效
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();
				//可玩
				if (levelData.levelState [level - 1] != 2)
				{
					// Index level − 1 is this level and matches key Level_40. This level gets 2,
					// and the next two get 1 unless they are already 2; e.g. indices 39, 40 and 41
					// map to Level_40, Level_41 and Level_42.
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
				// Once set, this branch never runs again, and closing the menu restores the key
				// button to !isGuoguan, so it stays disabled.
				isGuoguan = true;
				key_button.interactable = false;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (!isSet)
			{
				isSet = true;
				// Escape mirrors setButton without its sound. The key button is off while the menu
				// is open and comes back on close only if the level isn't cleared.
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				key_button.interactable = !isGuoguan;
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
		//判断
		if (!isSet)
		{
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	/// <summary>
	/// i is 0 while the numpad is closed and 1 while it is open. Opening activates the numpad
	/// before the tween grows it; closing shrinks it, and wait2(2) deactivates it 0.5 seconds
	/// later.
	/// </summary>
	public void keyButton ()
	{
		//音效
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		//判断
		if (i == 0)
		{
			i = 1;
			numpad.SetActive (true);
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1);
		}
		else
		{
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
			StartCoroutine (wait2 (2));
		}
	}

	//menu菜单
	//num选择1此关，2下关，3主菜单
	public void menuButton (int num)
	{
		//音效
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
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
				// levelState[level] is the next level's slot; 0 there shows the hint for one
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

		// This lets the one-second cover tween started by menuButton or Update finish before
		// loading.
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
			// With the first second, the banner from Start stays up for eight seconds.
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	//提示函数
	IEnumerator wait2 (int num)
	{
		if (num == 1)
		{
			yield return new WaitForSeconds (1);
			text.enabled = false;
		}
		else
		{
			yield return new WaitForSeconds (0.5f);
			// If the numpad was reopened within the 0.5 seconds, i is 1 again and the numpad stays
			// active.
			if (i == 0) numpad.SetActive (false);
		}
	}
}
