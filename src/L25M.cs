/*
 * Runs a puzzle level where twelve buttons act as bars whose heights cycle from 1 to 5 on each
 * press, six growing down from the top and six up from the bottom. Update calls check every frame
 * while the level is unsolved and the menu is closed. Once the heights match a fixed pattern, the
 * level is saved as solved, the buttons are destroyed and power is shown. A single touch on green
 * then slides the transition in and loads the next level through wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L25M : MonoBehaviour 
{	
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject butts;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public AudioClip[] ac = new AudioClip[3];
	public GameObject[] buttons = new GameObject[24];
	public Text text;
	
	private float height;
	private float width;
	/// <summary>
	/// Height step of each bar, from 1 to 5, indexed like buttons; all start at 1 in Start.
	/// </summary>
	private byte[] postHeight = new byte[12];
	private byte level;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;

	// Use this for initialization
	void Start () 
	{
		level = 25;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1);
		transition.transform.localScale = new Vector3(width/ 350.0f, height / 640.0f, 1);
		iTween.MoveTo(transition, new Vector3(width / 80.0f,0,0), 2);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width / 50.0f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
		for (byte i = 0; i < 12; i++)
		{
			postHeight[i] = 1;
		}
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Removes the start-up banner after eight seconds unless the menu is open by then.
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!isSet && isGuoguan)
		{
			if (Input.touchCount == 1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// Only a touch on green's collider counts; disabling it stops repeated transitions
				// during the one-second load delay.
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
					StartCoroutine(wait(2));
				}
			}
		}
		else if (!isSet && check())
		{
			// check runs every frame until it passes; setting isGuoguan moves Update to the first
			// branch, so the save below runs once.
			isGuoguan = true;
			GetComponent<AudioSource>().clip = ac[2];
			GetComponent<AudioSource>().Play();
			// A levelState of 2 is never lowered: this level is set to 2 and the next two to 1
			// unless already 2. PlayerPrefs keys are the index plus one, here Level_25 to
			// Level_27.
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
			// Destroying butts removes the bar buttons, so heights cannot change after the solve.
			Destroy(butts);
			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!isSet)
			{
				isSet = true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				iTween.MoveTo(menu,new Vector3(-width / 50.0f, 0, 0),1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	
	public void setButton()
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if (!isSet)
		{
			isSet = true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			iTween.MoveTo(menu,new Vector3(-width / 50.0f, 0, 0),1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	/// <summary>
	/// 1 reloads this level. 2 goes to the next level unless levelState[level] is 0, in which case
	/// text shows for one second. 3 goes to the menu. The banner is removed every time.
	/// </summary>
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case 1:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2:
			if (levelData.levelState[level] == 0)
			{
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			else
			{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// Advances one bar by a step, wrapping 5 back to 1, so the byte never overflows. Height is
	/// step * 50, and y moves by 25, half that growth, from 300 for bars 0-5 and -300 for bars
	/// 6-11. Step 3 on a top bar gives height 150 at y 250, which with a centred pivot keeps its
	/// top edge at 325, like step 1 (height 50 at y 300). Other num values do nothing.
	/// </summary>
	public void colorButton(int num)
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			postHeight[num] += 1;
			if (postHeight[num] > 5)
			{
				postHeight[num] = 1;
			}
			buttons[num].GetComponent<RectTransform>().sizeDelta = new Vector2(100, postHeight[num] * 50);
			buttons[num].GetComponent<RectTransform>().localPosition = new Vector3(buttons[num].GetComponent<RectTransform>().localPosition.x, 300 - (postHeight[num] - 1) * 25, 0);
			break;
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			postHeight[num] += 1;
			if (postHeight[num] > 5)
			{
				postHeight[num] = 1;
			}
			buttons[num].GetComponent<RectTransform>().sizeDelta = new Vector2(100, postHeight[num] * 50);
			buttons[num].GetComponent<RectTransform>().localPosition = new Vector3(buttons[num].GetComponent<RectTransform>().localPosition.x, -300 + (postHeight[num] - 1) * 25, 0);
			break;
		}
	}
	
	/// <summary>
	/// Needs every height to be exact. From the all-1 start that takes at least 1, 4, 2, 3, 0 and 1
	/// presses for bars 0-5, and 0, 2, 1, 4, 2 and 3 for bars 6-11.
	/// </summary>
	private bool check()
	{
		if (postHeight[0] == 2 && postHeight[1] == 5 && postHeight[2] == 3 && postHeight[3] == 4 
		    	&& postHeight[4] == 1 && postHeight[5] == 2 && postHeight[6] == 1 && postHeight[7] == 3 
		    	&& postHeight[8] == 2 && postHeight[9] == 5 && postHeight[10] == 3 && postHeight[11] == 4)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Plays ac[0] and waits one second for the transition, then acts by num: 1 loads this level, 2
	/// loads level_26 and 3 loads the menu. 4 waits seven more seconds and drops the banner if the
	/// menu is closed.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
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
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	
	/// <summary>
	/// Only num 1 does anything: it hides the locked-level text after one second.
	/// </summary>
	IEnumerator wait2(int num)
	{
		switch (num)
		{
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled = false;
			break;
		}
	}
}
