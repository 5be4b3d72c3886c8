/*
 * Runs a puzzle scene in which three knobs are dragged vertically into target zones and then
 * tapped one by one to clear the level. Apart from Escape, all input is handled only while
 * Input.acceleration.y is at least 0.95. Each knob's State comes from its own trigger script. When
 * all three report 1, the targets' colliders are disabled and the knobs snap onto the targets.
 * After that, each tap greys out a knob and disables its collider. Once all three colliders are
 * off, progress is saved, and a tap on green leaves through the wait coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;


public class L71M : MonoBehaviour 
{
	byte level = 0;  //当前关卡
	/// <summary>
	/// Index into butts of the knob being dragged; meaningful only while isLock is true.
	/// </summary>
	byte flag = 0;
    public AudioClip[] ac = new AudioClip[3];

	bool isGuoguan = false;        //是否过关
	/// <summary>
	/// isLock keeps one knob grabbed until its touch ends, so the finger can slide off the knob
	/// without dropping it.
	/// </summary>
	bool isSet = false, isLock = false;

	float height, width;   //分辨率
	public Camera mainCamera;
	public GameObject backGround, transition;
	public GameObject green;
	public GameObject[] butts;
	public GameObject[] bbs;
	public GameObject menu, menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;

	Vector3 wp;
	Vector2 touchPos;



	void Start ()
	{
		level = 71;
		height = Screen.height;
		width = Screen.width;

		mainCamera.orthographicSize = height * 0.005f;   //相机视野大小
		backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1.0f);

		transition.transform.localScale = new Vector3(width / 350.0f, height / 640.0f, 1.0f);  //遮蔽物
		iTween.MoveTo(transition, new Vector3(width / 80.0f, 0.0f, 0.0f), 2.0f);

		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
		menu.transform.position = new Vector3(-width/50.0f,0.0f,0.0f);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30.0f,14.0f);

		Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
	}

	void Update () 
	{
		if (isSet)   //判断是否处于"设置"中
		{
		}
		else if (Input.acceleration.y >= 0.95)
		{
			if (isGuoguan)   //判断是否过关
			{
				if (Input.touchCount == 1)
				{
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
					{
						green.GetComponent<CircleCollider2D>().enabled = false;
						iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
						StartCoroutine(wait(2));
					}
				}
			}
			else if (butts[0].GetComponent<CircleCollider2D>().enabled == false && butts[1].GetComponent<CircleCollider2D>().enabled == false &&
				     butts[2].GetComponent<CircleCollider2D>().enabled == false)   //判断是否过关
			{
                GetComponent<AudioSource>().clip = ac[2];
                GetComponent<AudioSource>().Play();
                // For level 71, index 70 and "Level_71" become 2, and indexes 71 and 72 are
                // unlocked unless already cleared.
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
				isGuoguan = true;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
			else if (butts[0].GetComponent<L71_1>().State == 1 && butts[1].GetComponent<L71_2>().State == 1 && butts[2].GetComponent<L71_3>().State == 1)   //判断按钮是否到达特定区域
			{
				// bbs[0]'s collider acts as a run-once flag: disabling all target colliders means
				// the 0.5 s snap starts only on the first frame.
				if (bbs[0].GetComponent<CircleCollider2D>().enabled == true)
				{
					for (byte i = 0; i < 3; i++)
					{
						bbs[i].GetComponent<CircleCollider2D>().enabled = false;
						iTween.MoveTo(butts[i], bbs[i].transform.position, 0.5f);
					}
				}
				if (Input.touchCount == 1)
				{
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					for (byte i = 0; i < 3; i++)
					{
						// A tapped knob turns grey (150,150,150) and its disabled collider is no
						// longer hit, so taps on it are ignored.
						if (butts[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
						{
							butts[i].GetComponent<CircleCollider2D>().enabled = false;
							butts[i].GetComponent<SpriteRenderer>().color = new Color32(150,150,150,255);
						}
					}
				}
			}
			else   //在规定范围内移动按钮
			{
				if (Input.touchCount == 1)
				{
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);

					// The frame that grabs a knob also runs the movement and release below, so a
					// one-frame tap lets go of it.
					if (isLock == false)
					{
						for (byte i = 0; i < 3; i++)
						{
							if (butts[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
							{
								flag = i;
								isLock = true;
								break;
							}
						}
					}

					if (isLock == true)
					{
						// Only the y coordinate follows the finger; x and z stay fixed.
						butts[flag].transform.position = new Vector3(butts[flag].transform.position.x, touchPos.y, butts[flag].transform.position.z);
					}

					// Releases the knob when the touch lifts.
					if (Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						isLock = false;
					}
				}
			}
		}

		// Same toggle as setButton, but without the click sound.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isSet == false)
			{
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0.0f,0.0f,0.0f), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}
			else
			{
				isSet = false;
				iTween.MoveTo(menu, new Vector3(-width/50.0f,0.0f,0.0f), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
				Admob.Instance().removeBanner();
			}
		}
	}

	//"设置"button
    public void setButton()
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (isSet == false)
		{
			isSet = true;
			iTween.MoveTo(menu, new Vector3(0.0f,0.0f,0.0f), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}
		else
		{
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width/50.0f,0.0f,0.0f), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
			Admob.Instance().removeBanner();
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
			// The next level opens only if levelState[71 - 0] (level 72's predecessor slot, index
			// 71) is nonzero; otherwise the text shows for 1 s.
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
		Admob.Instance().removeBanner();
	}

	IEnumerator wait(int num)
	{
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
			// Case 4 removes the banner after 8 s in total, unless settings are open.
			yield return new WaitForSeconds(7.0f);
			if (!isSet) Admob.Instance().removeBanner();
			break;
		}
	}

	IEnumerator wait2(int num)
	{
		// Always waits 1 s; only num 1 hides the text.
		yield return new WaitForSeconds(1.0f);
		switch (num)
		{
		case 1:
			text.enabled = false;
			break;
		}
	}
}
