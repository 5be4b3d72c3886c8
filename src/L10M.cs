/*
 * Runs level 10, a scene whose goal is to enter a code on a pop-up number pad while rows of text
 * scroll across the screen. Start sizes the camera and sprites to the screen, slides the
 * transition cover away, shows a banner for a short time and preloads an interstitial ad. Each
 * frame, Update checks the pad's State; once it reads 1, the level is marked won and a tap on the
 * green object shows the ad and loads the next scene. The Back key and setButton share one toggle
 * for the settings menu, and isSet pauses the level while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;  

public class L10M : MonoBehaviour
{
	/// <summary>
	/// Level number of this scene: scene names and PlayerPrefs keys use it as is ("level_10",
	/// "Level_10"), while levelData.levelState uses level - 1 for this level.
	/// </summary>
	private byte level;
	/// <summary>
	/// Number pad toggle: 0 when the pad is closed, 1 when open. keyButton and wait2 share it, and
	/// the win branch sets it back to 0.
	/// </summary>
	private byte i = 0;
	
	private float height;  
	private float width;
	
	private Vector3 wp; 
	private Vector2 touchPos;
	
	/// <summary>
	/// True while the settings menu is out; the level branches of Update are skipped, so no input
	/// reaches the puzzle.
	/// </summary>
	private bool isSet = false;
	/// <summary>
	/// Set once the code is accepted; Update then only watches for a tap on the green object.
	/// </summary>
	private bool isGuoguan = false;
	
	private Admob ad; 
	
	public Camera mainCamera;
	public GameObject backGround;  
	public GameObject transition;
	public GameObject green;
	public Sprite sprite;
	public GameObject word;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public Button key_Button;
	public GameObject set_button;
	public Text text; 
	
	public AudioClip[] ac = new AudioClip[3]; 	
	/// <summary>
	/// Scrolling text rows; Update moves them left every frame and wraps each one back to the
	/// right.
	/// </summary>
	public Text[] words = new Text[13];  
	
	void Start () 
	{   
		level = 10;
        height = Screen.height;
		width = Screen.width;  
		// A half-height of height * 0.005 world units gives 100 screen pixels per unit, e.g. 640
		// px tall gives size 3.2. The /100 and /200 factors below rely on this.
		mainCamera.orthographicSize = height * 0.005f;    
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);     
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1); 
		// With 100 px per unit the view's half-width is width/200, so x = width/80 is 2.5
		// half-widths to the right, moving the cover out of view over 2 seconds.
		iTween.MoveTo(transition, new Vector3(width / 80, 0 , 0), 2);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		// The menu starts at x = -width/50, four half-widths to the left; the toggles slide it
		// between here and 0.
		menu.transform.position = new Vector3(-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);  
		
		Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
		// Case 4 removes the banner after 1 + 7 = 8 seconds unless the settings menu is open by
		// then.
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		if(!ad.isInterstitialReady())
		{
			ad.loadInterstitial();  //加载插页面广告
		} 
	}
	
	void Update ()
	{
		if(isSet)
		{}
		else if(isGuoguan) //过关  
		{  
			if(Input.touchCount == 1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);  
                touchPos = new Vector2(wp.x, wp.y);	
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) 
				{
					// Disabling the collider stops the same touch from firing again on the
					// following frames and starting more scene loads.
					green.GetComponent<CircleCollider2D>().enabled = false;
			     	if(ad.isInterstitialReady())
				    {
					   ad.showInterstitial();  
				    } 
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
				    StartCoroutine(wait(2));
				}
			}
		}
		else 
		{
			// This loop uses its own local i, not the numpad field.
			for(byte i = 0; i < words.Length; i++)
			{
				if(i % 2 == 0)
				{
					words[i].rectTransform.position = new Vector3(words[i].rectTransform.position.x - 0.04f, words[i].rectTransform.position.y, words[i].rectTransform.position.z);
				}
				else
				{
					words[i].rectTransform.position = new Vector3(words[i].rectTransform.position.x - 0.05f, words[i].rectTransform.position.y, words[i].rectTransform.position.z);
				}
				// The text is off the left edge when its right side (x + size/200) passes
				// -width/200; it then moves right by its own width plus the screen width. For
				// example, width 480 and text width 200: it wraps at x < -3.4 and lands just past
				// 3.4, so it re-enters from the right.
				if(words[i].rectTransform.position.x + words[i].rectTransform.sizeDelta.x / 200 < -width / 200)
					words[i].rectTransform.position = new Vector3(words[i].rectTransform.position.x + words[i].rectTransform.sizeDelta.x / 100 + width / 100, words[i].rectTransform.position.y, words[i].rectTransform.position.z);
			}
		
			// The pad's State stays 1 after a correct code, but isGuoguan keeps this branch from
			// running again.
			if(numpad.GetComponent<L10_keyboard>().State == 1)  //数字键盘输入密码正确
			{
				GetComponent<AudioSource>().clip = ac[2];  
				GetComponent<AudioSource>().Play();
			  	backGround.GetComponent<SpriteRenderer>().sprite = sprite;
			    backGround.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
			  	isGuoguan = true;
			  	// Resets the pad toggle so a later keyButton press would open the pad rather than
			  	// close it.
			  	i = 0;
			  	word.SetActive(false);
			  	// Marks this level done (2) and unlocks the next two (1) in memory and
			  	// PlayerPrefs. A level already at 2 is never set back to 1.
			  	if(levelData.levelState[level - 1] != 2)
				{
				    levelData.levelState[level - 1] = 2;   
		            PlayerPrefs.SetInt("Level_" + level, 2);
				}
			    if(levelData.levelState[level] != 2)
		      	{
		     	    levelData.levelState[level] = 1; 
		            PlayerPrefs.SetInt("Level_" + (level + 1), 1); 
			  	}
		        if(levelData.levelState[level + 1] != 2)
		     	{
		      	    levelData.levelState[level + 1] = 1;
	                PlayerPrefs.SetInt("Level_" + (level + 2), 1);
		     	}
			  	green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			 }
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) //监测Back键按下
		{	
			if(!isSet)
			{
				isSet = true;
				// The code-pad button is locked while the menu is open and unlocked again when the
				// menu closes.
				key_Button.interactable = false;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);  
		        iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1); 
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
			}
			else 
			{
				isSet = false;
				key_Button.interactable = true;
			 	iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);  
		        iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				Admob.Instance().removeBanner();
			}
		} 
	}
	
	public void setButton()  
	{  
		GetComponent<AudioSource>().clip = ac[1]; 
		GetComponent<AudioSource>().Play();
		if(!isSet)
		{
			isSet = true;
			key_Button.interactable = false;
		    iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);  
		    iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1); 
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
		}
		else 
		{
			isSet = false;
			key_Button.interactable = true;
			iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);  
		    iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			Admob.Instance().removeBanner();
		}
	}
	
	public void keyButton()  //密码按键按下
	{
		GetComponent<AudioSource>().clip = ac[1];  
		GetComponent<AudioSource>().Play();
		if(i == 0)  
		{
			i = 1; 
			iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1);
			numpad.SetActive(true);  
		}
		else
		{
			i = 0;  
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);  
			// Shrinks the pad now and hides it after 0.5 s; wait2 checks i again, so a pad
			// reopened in that time stays visible.
			StartCoroutine(wait2(2));  
		}
	}
	
	public void menuButton(int num)  
	{
		GetComponent<AudioSource>().clip = ac[1];  
		GetComponent<AudioSource>().Play();
		switch(num)
		{ 
		    case 1:
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			    StartCoroutine(wait(num)); 
				break;
			case 2: 
				// levelState[level] is the next level; if it is still locked (0), the notice text
				// shows for one second instead of a scene load.
				if(levelData.levelState[level] == 0)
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
		
		Admob.Instance().removeBanner();
	}
	
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip = ac[0];  
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1f);   
		switch(num)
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
			// Only Start uses case 4, and it loads no scene.
			case 4:
				yield return new WaitForSeconds (7f);  
				if(!isSet) Admob.Instance().removeBanner();
				break;
		}
	}
	
	IEnumerator wait2(int num)
	{
		switch(num)
		{
			case 1:
				yield return new WaitForSeconds (1f);
				text.enabled = false;  
				break;
			case 2:
				yield return new WaitForSeconds (0.5f);
				if(i == 0) numpad.SetActive(false);  
				break;
		}
	}
}
