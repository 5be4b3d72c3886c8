/*
 * Runs level 3 of a scene-per-level game. Start fits the camera, background, transition panel and
 * menu to the screen, shows a banner ad, and then Update steps through a small set of flags. A UI
 * button that calls cButton marks the level solved on the next unpaused frame and saves the
 * unlocks to levelData and PlayerPrefs. After that, a single tap on green slides the transition in
 * and loads the next scene. isSet is toggled by setButton or the Escape key, and while it is true
 * the gameplay flags are ignored. menuButton and wait handle replay, next level and return to
 * menu, each after a one second sound delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L3M : MonoBehaviour {
	private float height;
	private float width;
	private bool isSet;
	private bool isGuoguan=false;
	/// <summary>
	/// Set by cButton and cleared by the next unpaused Update. If the menu is open, the flag waits
	/// until the menu closes.
	/// </summary>
	private bool isButton=false;
	private Vector3 wp;
	private Vector2 touchPos;
	/// <summary>
	/// This is the one-based level number: levelState[level-1] is this level's entry, and the
	/// PlayerPrefs key is "Level_"+level.
	/// </summary>
	private byte level;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];

	void Start () {
		level = 3;
		height=Screen.height;
		width=Screen.width;
		// The world view scales with screen height. A 1280 pixel tall screen gives an orthographic
		// half-height of 6.4 units.
		mainCamera.orthographicSize = height*0.005f;
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
		// This slides the transition off to the right (x = 9 for a 720 pixel wide screen). Later
		// it is moved back to the origin to cover the view before a scene loads.
		iTween.MoveTo(transition, new Vector3(width*0.0125f, 0, 0), 2.0f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position=new Vector3(-width*0.02f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30 , 14);
		admob.Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000","ca-app-pub-0000000000000000/1111111111");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// The 1 s sound delay plus 7 s, after which the start-up banner is removed unless the menu
		// is open.
		StartCoroutine(wait(4));
	}
	
	void Update () {
		if (isSet)
		{
		}			
		else if (isGuoguan)
		{
			if (Input.touchCount==1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// OverlapPoint returns a single collider, so the tap counts only when green's
				// collider is the one reported at that point.
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					// Disabling the collider keeps later touches from starting the load coroutine
					// again.
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
					StartCoroutine(wait(2));
				}
			}
		}
		else if (isButton)
		{
			isGuoguan = true;
			isButton=false;
			// For level 3 this sets levelState[2] and "Level_3" to 2. Levels 4 and 5
			// (levelState[3] and [4]) become 1 unless they are already 2.
			if (levelData.levelState[level-1] != 2) { levelData.levelState[level-1] = 2; PlayerPrefs.SetInt("Level_"+level, 2); }
			if (levelData.levelState[level] != 2) { levelData.levelState [level] = 1; PlayerPrefs.SetInt ("Level_"+(level+1), 1); }
			if (levelData.levelState[level+1] != 2) { levelData.levelState [level+1] = 1; PlayerPrefs.SetInt ("Level_"+(level+2), 1); }
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{  
			if (!isSet)
			{
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				iTween.MoveTo(menu, new Vector3(-width * 0.02f, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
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
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			// Closing targets the menu's current position shifted left, whereas Escape uses the
			// fixed hidden position.
			iTween.MoveTo(menu, menu.transform.position+new Vector3(-width*0.02f, 0, 0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
			admob.Admob.Instance().removeBanner();
		}
	}
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case 1:
			{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}
		case 2:
			{
				// A 0 entry for the next level blocks the move and shows the text for one second
				// instead.
				if(levelData.levelState[level]==0)
				{
					text.enabled=true;
					StartCoroutine(wait2());
					break;
				}
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}
		case 3:
			{				
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}		     
		}
		// This runs for every num, including a blocked next-level press.
		admob.Admob.Instance().removeBanner();
	}
	/// <summary>
	/// num 1 to 3 load a scene after the sound; 4 only clears the start-up banner.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1f);		
		switch (num)
		{
		case 1:
			{
				Application.LoadLevel("level_"+level);
				break;
			}
		case 2:
			{
				Application.LoadLevel("level_"+(level+1));
				break;
			}
		case 3:
			{
				Application.LoadLevel("menu");
				break;
			}
		case 4:
			{
				yield return new WaitForSeconds(7f);
				if (!isSet) admob.Admob.Instance().removeBanner();
				break;
			}
		}
	}
	IEnumerator wait2()
	{
		yield return new WaitForSeconds(1f);
		text.enabled=false;
	}
		public void cButton(){
		isButton = true;
		GetComponent<AudioSource> ().clip = ac [2];
		GetComponent<AudioSource> ().Play ();
	}
}
