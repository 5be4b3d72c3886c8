/*
 * Runs level 1, a dice level: touching the die sets the animator's "num" to 0, and the level is
 * won once "num" reads 6 during a touch. After that, a tap on the green object loads level 2.
 * Start scales the scene to the screen, slides the transition away and shows a banner for 8
 * seconds. The Back key and setButton toggle a settings menu, and isSet pauses all level input.
 * menuButton restarts the level, opens the next one or returns to the main menu after a one-second
 * sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;  

public class L1C : MonoBehaviour
{
	private float height;  
	private float width;
	
	private bool isSet = false;
	private bool isGuoguan = false;  
	
	private Vector3 wp;
	private Vector2 touchPos;
	 
	/// <summary>
	/// Level number; scene and PlayerPrefs names use it as is, and levelState uses it as the next
	/// level's index.
	/// </summary>
	private byte level; 
	
	public Animator anim;
	public Camera mainCamera;
	public GameObject backGround;  
	public GameObject transition;
	public GameObject green;
	public GameObject saizi;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject set_button;  
	public GameObject UIbar;  
	public Text text;  
	
	public AudioClip[] ac = new AudioClip[3];  
	
	void Start () 
	{ 
	    level = 1; 
        height = Screen.height;
		width = Screen.width;  
		mainCamera.orthographicSize = height * 0.005f;    
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);     
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1); 
		iTween.MoveTo(transition, new Vector3(width / 80, 0 , 0), 2);
		
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
		
		Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);  
		StartCoroutine(wait(4));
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
				// OverlapPoint returns the collider at the touch point, so this holds only when
				// the green circle is the collider hit.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) 
				{
					// Disabled so that later frames of the same touch cannot start the load again.
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);  
				    StartCoroutine(wait(2));
				}
			}
		}
		else 
		{    
			if(Input.touchCount == 1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);	
			  	if(saizi.GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos))
			  	{ 
				    // Setting "num" to 0 on each touch of the die restarts the roll; the result is
				    // written to "num" outside this class.
				    anim.SetInteger("num", 0); 
			  	}
				
				// The win is only detected during a one-finger touch, so a six already shown is
				// picked up on the next touch.
				if(anim.GetInteger("num") == 6) 
				{ 
					isGuoguan = true;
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
		// Plays whatever clip the source holds at the moment, unlike setButton, which first
		// selects ac[1].
		GetComponent<AudioSource>().Play();
		switch(num)
		{ 
		    case 1:
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			    StartCoroutine(wait(num)); 
				break;
			case 2: 
				// levelState[level] is the next level; locked (0), it shows the notice.
				if(levelData.levelState[level] == 0)  
				{
					text.enabled = true;    
					StartCoroutine(wait2());  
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
		
		// Removes the banner on every menu choice, even when the next level is locked and no scene
		// loads.
		Admob.Instance().removeBanner();
	}
	
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip = ac[0];  
		GetComponent<AudioSource>().Play();
		// The one-second wait lets the transition slide back and ac[0] play before the scene
		// changes.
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
				// Start uses case 4: the banner goes after 1 + 7 = 8 seconds, but it stays if the
				// settings menu is open by then.
				yield return new WaitForSeconds (7f);  
				if(!isSet) Admob.Instance().removeBanner();
				break;
		}
	}
	
	IEnumerator wait2() 
	{
		yield return new WaitForSeconds (1f);
		text.enabled = false;   
	}
}
