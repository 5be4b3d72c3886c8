/*
 * Runs level 4, which uses the same screen fitting, ads, menu and delayed scene loads as the other
 * level scripts. Here the puzzle is a set of scrollbars that drain over time, and finishing needs
 * two simultaneous touches. While the menu is closed and the level is unsolved, each frame lowers
 * every scrollbar and scrCheck tests whether all of them are above 0.9. On the first frame they
 * are, progress is saved and isGuoguan is set. After that, touching green and green2 together
 * shows an interstitial if one is loaded, slides the transition in and loads level 5.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L4M : MonoBehaviour
{
	private float height;
	private float width;
	private bool isSet;
	private bool isGuoguan=false;
	private Vector3 wp;
	private Vector2 touchPos;
	private Vector3 wp2;
	private Vector2 touchPos2;
	private byte level;
	/// <summary>
	/// Cached in Start so the interstitial loaded there can be shown when the level is finished.
	/// </summary>
	private Admob ad;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject green2;
	public GameObject[] scr;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];
	
	void Start () {
		level = 4;
		height=Screen.height;
		width=Screen.width;
		mainCamera.orthographicSize = height*0.005f;
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
		iTween.MoveTo(transition, new Vector3(width*0.0125f, 0, 0), 2.0f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position=new Vector3(-width*0.02f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30 , 14);
		Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000","ca-app-pub-0000000000000000/1111111111");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		// The interstitial is requested up front so it has time to be ready by the win tap.
		if (!ad.isInterstitialReady()) { ad.loadInterstitial(); }
	}
	
	void Update () {
		if (isSet)
		{
		}			
		else if (isGuoguan)
		{
			// Only the first two touches are read. Touch 0 must hit green and touch 1 must hit
			// green2, so the same fingers in swapped order fail.
			if (Input.touchCount>1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				wp2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position);
				touchPos = new Vector2(wp.x, wp.y);
				touchPos2 = new Vector2(wp2.x, wp2.y);
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos) && green2.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos2))
				{
					green.GetComponent<CircleCollider2D>().enabled = false;
					// Both colliders are disabled so the win runs once.
					green2.GetComponent<CircleCollider2D>().enabled = false;
					// If no interstitial is ready, the ad is skipped and the load still goes
					// ahead.
					if (ad.isInterstitialReady()) { ad.showInterstitial (); }
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
					StartCoroutine(wait(2));
				}
			}
		}
		else
		{
			// The drain is 0.18 per second, about 0.003 per frame at 60 fps. A bar left at 1.0
			// drops to 0.9 in about 0.56 s, so the player has to keep all bars up together.
			for (byte i = 0; i < scr.Length; i++) {if (scr[i].GetComponent<Scrollbar>().value>0) {scr[i].GetComponent<Scrollbar>().value-=0.18f*Time.deltaTime;}}
			if(scrCheck())
			{
				GetComponent<AudioSource> ().clip = ac [2];
				GetComponent<AudioSource> ().Play ();
				isGuoguan = true;
				// For level 4 this stores 2 under "Level_4" (levelState[3]). "Level_5" and
				// "Level_6" are set to 1 unless they are already 2.
				if (levelData.levelState[level-1] != 2) { levelData.levelState[level-1] = 2; PlayerPrefs.SetInt("Level_"+level, 2); }
				if (levelData.levelState[level] != 2) { levelData.levelState [level] = 1; PlayerPrefs.SetInt ("Level_"+(level+1), 1); }
				if (levelData.levelState[level+1] != 2) { levelData.levelState [level+1] = 1; PlayerPrefs.SetInt ("Level_"+(level+2), 1); }
				green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
				green2.GetComponent<SpriteRenderer> ().sortingOrder = 0;
			}
		}
		// Checked every frame, whatever the gameplay state.
		if (Input.GetKeyDown(KeyCode.Escape))
		{  
			if (!isSet)
			{
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				iTween.MoveTo(menu, new Vector3(-width * 0.02f, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
				Admob.Instance().removeBanner();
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
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width*0.02f, 0, 0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
			Admob.Instance().removeBanner();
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
			// levelState[4] is level 5's entry; while it is 0, the text is shown for one second
			// instead of loading.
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
		Admob.Instance().removeBanner();
	}
	/// <summary>
	/// After the shared 1 s sound delay, 1 reloads level_4, 2 loads level_5, 3 loads menu, and 4
	/// waits 7 s more and then drops the banner unless the menu is open.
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
			if (!isSet) Admob.Instance().removeBanner();
			break;
		}
		}
	}
	IEnumerator wait2()
	{
		yield return new WaitForSeconds(1f);
		text.enabled=false;
	}

	bool scrCheck () {
		// The comparison is strict, so a bar at exactly 0.9 fails. An empty scr array returns true
		// and finishes the level on the first unpaused frame.
		for (byte i = 0; i < scr.Length; i++) {if (scr[i].GetComponent<Scrollbar>().value<=0.9) { return false; }}
		return true;
	}
}
