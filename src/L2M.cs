/*
 * Runs level 2, which is won by tilting the device: when the accelerometer's y reading reaches
 * 0.95, the closed box is swapped for the open one and the level is marked won. The power object
 * slides to y = 0, and the green object is brought forward for tapping. A tap on green shows a
 * preloaded interstitial if one is ready, then loads level 3. Start, the Back key, setButton and
 * menuButton follow the same screen scaling, banner timing and menu toggle as the other levels,
 * and isSet pauses the tilt check while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;  

public class L2M : MonoBehaviour
{
	private float height;  
	private float width;
	private bool isSet = false;
	private bool isGuoguan = false;  
	
	private Vector3 wp;
	private Vector2 touchPos;
	
	private byte level;  
	
	/// <summary>
	/// Cached in Start so Update can query and show the interstitial.
	/// </summary>
	private Admob ad; 
	 
	public Camera mainCamera;
	public GameObject backGround;  
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject boxClose;  
	public GameObject boxOpen;  
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;  
	public Text text;  
	public AudioClip[] ac = new AudioClip[3];  
	
	void Start () 
	{  
	    level = 2;
        height = Screen.height;
		width = Screen.width;  
		// 100 screen pixels per world unit; for example, 800 px tall gives an orthographic size of
		// 4.
		mainCamera.orthographicSize = height * 0.005f;    
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);     
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1); 
		iTween.MoveTo(transition, new Vector3(width / 80, 0 , 0), 2);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);   
		   
		Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0); 
		// Removes the start banner after 8 seconds unless the settings menu is open by then.
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		// Loading is only requested when no interstitial is ready yet.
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
					// Disabled before the interstitial and scene load so further frames of the
					// touch do nothing.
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
			// Input.acceleration is in units of g, so 0.95 means nearly all of gravity lies along
			// the device's positive y axis. The check runs every frame until it passes, and
			// isGuoguan then keeps it from running again.
			if(Input.acceleration.y >= 0.95) 
			{ 
				boxClose.SetActive(false);
				boxOpen.SetActive(true);
				// Subtracting only its y moves power to (x, 0, z): for example, (1.2, 3, 0) slides
				// to (1.2, 0, 0) over one second.
				iTween.MoveTo(power, power.transform.position - new Vector3(0, power.transform.position.y, 0), 1); 
				isGuoguan = true;
				GetComponent<AudioSource>().clip = ac[2];  
				GetComponent<AudioSource>().Play();
                // Sorting order 0 puts the green object in the drawing order the win branch needs
                // before it is tapped.
                green.GetComponent<SpriteRenderer>().sortingOrder = 0;  
				
				// This level is set to done (2) and the next two to unlocked (1), both in memory
				// and in PlayerPrefs keys "Level_2" to "Level_4". A level already done is left at
				// 2.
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
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) //监测Back键按下
		{	
			if(!isSet)
			{
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);  
		        iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
			}
			else 
			{
				isSet = false;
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
		    iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);  
		    iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
		}
		else 
		{
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);  
		    iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			Admob.Instance().removeBanner();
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
				// Level 3's state sits at index 2; while it is 0 the notice shows for one second
				// and no scene loads.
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
		
		// Any menu choice hides the banner, including a blocked next-level request.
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
			case 4:
				yield return new WaitForSeconds (7f);  
				if(!isSet) Admob.Instance().removeBanner();
				break;
		}
	}
	
	IEnumerator wait2(int num) 
	{
		yield return new WaitForSeconds (1f);
		// Only case 1 does anything; another num just waits one second.
		switch(num)
		{
			case 1:
				text.enabled = false;  
				break;
		}
	}
}
