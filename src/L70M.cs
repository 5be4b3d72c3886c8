/*
 * Runs a puzzle scene in which five lights blink in repeating patterns and the level is cleared
 * once a code is confirmed on a separate numpad. Start sizes the scene to the screen, starts one
 * blinking coroutine chain per light and shows a banner ad. Each frame, Update reads the numpad's
 * State to detect the solve, then waits for a tap on the green object to leave. The setButton
 * method and the Escape key both open and close the settings menu, and menuButton starts a replay,
 * the next level or the main menu. Every scene change runs through the wait coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;


public class L70M : MonoBehaviour 
{
	//亮灯状态
	byte[] states = new byte[5]; //0灭 1亮
	/// <summary>
	/// Per light, how many times it has gone dark in the current cycle, compared against that
	/// light's fixed target in waitLight.
	/// </summary>
	byte[] count = new byte[5]; //控制
	/// <summary>
	/// 0 while the numpad is hidden or shrinking, 1 while it is shown. keyButton flips it and wait2
	/// reads it before deactivating.
	/// </summary>
	byte i = 0;      //数字盘控制
	/// <summary>
	/// Scene number. levelData is indexed from zero, so this level is levelState[level - 1], while
	/// the PlayerPrefs key uses level itself.
	/// </summary>
	byte level = 0;  //当前关卡
    public AudioClip[] ac = new AudioClip[3];
	public GameObject[] lights = new GameObject[5]; 


	float height, width;   //分辨率
	public Camera mainCamera;
	public GameObject backGround, transition;
	public GameObject green;
	public GameObject numpad, menu, menuBack;
	public GameObject UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	bool isGuoguan = false;        //是否过关
	bool isSet = false;

	Vector3 wp;
	Vector2 touchPos;

	Admob ad;


	void Start ()
	{
		level = 70;
		height = Screen.height;
		width = Screen.width;

		// The view grows with screen height; for example, 1280 px gives an orthographic size of
		// 6.4.
		mainCamera.orthographicSize = height * 0.005f;   //相机视野大小
		// Stretches the background by the screen-to-384x640 ratio; for example, 768x1280 gives a
		// scale of (2, 2, 1).
		backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1.0f);

		transition.transform.localScale = new Vector3(width / 350.0f, height / 640.0f, 1.0f);  //遮蔽物
		// Slides the cover sideways over 2 s to reveal the scene; leaving moves it back to the
		// origin to hide the scene before loading.
		iTween.MoveTo(transition, new Vector3(width / 80.0f, 0.0f, 0.0f), 2.0f);   

		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
		// Parks the menu off-screen to the left; the settings toggle moves it between here and the
		// origin.
		menu.transform.position = new Vector3(-width/50.0f,0.0f,0.0f);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30.0f,14.0f);

		// This loop's i is a local variable that hides the field i, so the numpad flag is left
		// alone. Each light starts lit with state 1, so its first step turns it off after 0.2 s.
		for(byte i = 0; i < 5; i++)
		{
			states[i] = 1;
			count[i] = 0;
			lights[i].GetComponent<SpriteRenderer>().enabled = true;
			StartCoroutine(waitLight(i));
		}

		Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		// wait(4) removes the banner after 1 + 7 = 8 s unless the settings menu is open by then.
		StartCoroutine(wait(4));

		ad = Admob.Instance();
		// Loads the interstitial ahead of time so it can be ready for the winning tap.
		if (!ad.isInterstitialReady()) 
		{  
			ad.loadInterstitial();
		}
	}

	void Update () 
	{
		// The three branches are exclusive: with settings open, puzzle input is ignored; once
		// solved, only the tap on green counts; otherwise the numpad is polled.
		if (isSet)   //处于"设置"中
		{
		}
		else if (isGuoguan)   //判断是否过关
		{
			if (Input.touchCount == 1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// OverlapPoint returns a single collider at the touch point, so the test passes
				// only when that collider is green's. Disabling it stops a second tap from
				// restarting the exit.
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					green.GetComponent<CircleCollider2D>().enabled = false;
					if (ad.isInterstitialReady()) 
					{
						ad.showInterstitial();
					}
					iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
					StartCoroutine(wait(2));
				}
			}
		}
		else   //判断是否输入密码
		{
			// The keyboard's State never returns to 0, but setting isGuoguan sends later frames to
			// the branch above, so this block runs once.
			if (numpad.GetComponent<L70_keyboard>().State == 1)
			{
				GetComponent<AudioSource>().clip = ac [2];
				GetComponent<AudioSource>().Play();
				isGuoguan = true;
				key_button.interactable = false;
				// For level 70: levelState[69] and "Level_70" become 2 (cleared), and indexes 70
				// and 71 ("Level_71", "Level_72") become 1. The != 2 checks keep cleared levels
				// from being lowered back to 1.
				if (levelData.levelState[level - 1] != 2)
				{
					levelData.levelState[level - 1] = 2;
					PlayerPrefs.SetInt("Level_" + level, 2);
				}
				if (levelData.levelState[level] != 2)
				{
					levelData.levelState[level] = 1;
					PlayerPrefs.SetInt("Level_" + (level + 1), 1);
				}
				if (levelData.levelState[level + 1] != 2)
				{
					levelData.levelState[level + 1] = 1;
					PlayerPrefs.SetInt("Level_" + (level + 2), 1);
				}
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}

		// Same toggle as setButton, but without the click sound.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isSet == false)
			{
				isSet = true;
				key_button.interactable = false;
				iTween.MoveTo(menu, new Vector3(0.0f,0.0f,0.0f), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}
			else
			{
				isSet = false;
				// The numpad button comes back only if the puzzle is not yet solved.
				key_button.interactable = !isGuoguan;
                iTween.MoveTo(menu, new Vector3(-width / 50.0f, 0.0f, 0.0f), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
				Admob.Instance().removeBanner();
			}
		}
	}

	//按"设置"button
    public void setButton()
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (isSet == false)
		{
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo(menu, new Vector3(0.0f,0.0f,0.0f), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}
		else
		{
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo(menu, new Vector3(-width/50.0f,0.0f,0.0f), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
			Admob.Instance().removeBanner();
		}
    }

	//显示(隐藏)数字盘
	public void keyButton()
	{
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (i == 0)   //显示
		{
			i = 1;
			iTween.ScaleTo(numpad, new Vector3(1.0f, 1.0f, 0.0f), 1.0f);
			numpad.SetActive(true);
		}
		else   //隐藏
		{
			i = 0;
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0.0f), 1.0f);
			// The shrink takes 1 s, but wait2(2) deactivates the numpad after 0.5 s, and only if i
			// is still 0. If the numpad is reopened within that time, it stays active.
			StartCoroutine(wait2(2));
		}
	}

	//选择界面 1重玩 2进入 3主菜单
	public void menuButton(int num)
	{
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        switch (num)
		{
		case 1:
			iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num));
			break;
		case 2:
			// Entering the next level needs levelState[70] (level 71) to be nonzero. Otherwise the
			// text shows for 1 s.
			if (levelData.levelState[level] != 0)
			{
				iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
				StartCoroutine(wait(num));
			}
			else
			{
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num));
			break;
		}
		// The banner is removed for every choice, including a blocked case 2.
		Admob.Instance().removeBanner();
	}

	IEnumerator wait(int num)
	{
        // The 1 s delay before loading matches the 1 s cover tween started by the callers.
        GetComponent<AudioSource>().clip = ac[0];
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1.0f);
		switch (num)
		{
		case 1:
			Application.LoadLevel("level_" + level);
			break;
		case 2:
			Application.LoadLevel("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			// Case 4 is the banner timeout: 1 s plus 7 s.
			yield return new WaitForSeconds(7.0f);
			if (!isSet) Admob.Instance().removeBanner();
			break;
		}
	}

	IEnumerator wait2(int num)
	{
		if (num == 1)
		{
			yield return new WaitForSeconds(1.0f);
			text.enabled = false;
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			if (i == 0) numpad.SetActive(false);
		}
	}

	//等待亮灯
	IEnumerator waitLight(int num)
	{
		// isGuoguan is checked on entry, before the delay. After a solve, each light therefore
		// takes one more step and then its chain ends, leaving the light either lit or dark.
		if (isGuoguan == false)
		{
			// Cases 0–4 flip light num every 0.2 s and count each switch to dark. At the target
			// count (2, 8, 3, 5, 7 for lights 0–4), control passes to case num + 5.
			switch (num)
			{
			case 0:
				yield return new WaitForSeconds(0.2f);
				// Light 0 trace: off (count 1), on, off (count 2), then case 5 takes over.
				if (states[0] == 1)
				{
					states[0] = 0;
					lights[0].GetComponent<SpriteRenderer>().enabled = false;
					count[0]++;
					if (count[0] == 2)
					{
						StartCoroutine(waitLight(5));
					}
					else
					{
						StartCoroutine(waitLight(0));
					}
				}
				else
				{
					states[0] = 1;
					lights[0].GetComponent<SpriteRenderer>().enabled = true;
					StartCoroutine(waitLight(0));
				}
				break;
			case 1:
				yield return new WaitForSeconds(0.2f);
				if (states[1] == 1)
				{
					states[1] = 0;
					lights[1].GetComponent<SpriteRenderer>().enabled = false;
					count[1]++;
					if (count[1] == 8)
					{
						StartCoroutine(waitLight(6));
					}
					else
					{
						StartCoroutine(waitLight(1));
					}
				}
				else
				{
					states[1] = 1;
					lights[1].GetComponent<SpriteRenderer>().enabled = true;
					StartCoroutine(waitLight(1));
				}
				break;
			case 2:
				yield return new WaitForSeconds(0.2f);
				if (states[2] == 1)
				{
					states[2] = 0;
					lights[2].GetComponent<SpriteRenderer>().enabled = false;
					count[2]++;
					if (count[2] == 3)
					{
						StartCoroutine(waitLight(7));
					}
					else
					{
						StartCoroutine(waitLight(2));
					}
				}
				else
				{
					states[2] = 1;
					lights[2].GetComponent<SpriteRenderer>().enabled = true;
					StartCoroutine(waitLight(2));
				}
				break;
			case 3:
				yield return new WaitForSeconds(0.2f);
				if (states[3] == 1)
				{
					states[3] = 0;
					lights[3].GetComponent<SpriteRenderer>().enabled = false;
					count[3]++;
					if (count[3] == 5)
					{
						StartCoroutine(waitLight(8));
					}
					else
					{
						StartCoroutine(waitLight(3));
					}
				}
				else
				{
					states[3] = 1;
					lights[3].GetComponent<SpriteRenderer>().enabled = true;
					StartCoroutine(waitLight(3));
				}
				break;
			case 4:
				yield return new WaitForSeconds(0.2f);
				if (states[4] == 1)
				{
					states[4] = 0;
					lights[4].GetComponent<SpriteRenderer>().enabled = false;
					count[4]++;
					if (count[4] == 7)
					{
						StartCoroutine(waitLight(9));
					}
					else
					{
						StartCoroutine(waitLight(4));
					}
				}
				else
				{
					states[4] = 1;
					lights[4].GetComponent<SpriteRenderer>().enabled = true;
					StartCoroutine(waitLight(4));
				}
				break;
			// Cases 5–9 pause for 3 s, reset the count, relight and restart the blinking. states
			// stays 0, so the restarted chain's first step only sets it to 1, and the first lit
			// span after a pause lasts 0.4 s.
			case 5:
				yield return new WaitForSeconds(3.0f);
				count[0] = 0;
				lights[0].GetComponent<SpriteRenderer>().enabled = true;
				StartCoroutine(waitLight(0));
				break;
			case 6:
				yield return new WaitForSeconds(3.0f);
				count[1] = 0;
				lights[1].GetComponent<SpriteRenderer>().enabled = true;
				StartCoroutine(waitLight(1));
				break;
			case 7:
				yield return new WaitForSeconds(3.0f);
				count[2] = 0;
				lights[2].GetComponent<SpriteRenderer>().enabled = true;
				StartCoroutine(waitLight(2));
				break;
			case 8:
				yield return new WaitForSeconds(3.0f);
				count[3] = 0;
				lights[3].GetComponent<SpriteRenderer>().enabled = true;
				StartCoroutine(waitLight(3));
				break;
			case 9:
				yield return new WaitForSeconds(3.0f);
				count[4] = 0;
				lights[4].GetComponent<SpriteRenderer>().enabled = true;
				StartCoroutine(waitLight(4));
				break;
			}
		}
	}
}
