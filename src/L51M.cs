/*
 * Runs one tap-counting level. Start sizes the camera, background and overlays to the screen,
 * slides the transition cover away and shows a banner, which wait(4) removes eight seconds later
 * unless the settings menu is open. Each call to buttons counts down from 10 and flashes warn,
 * which Update then fades out. At zero, wait2(2) destroys the button, saves progress and sets
 * isGuoguan; after that, a touch on green covers the screen and loads the next level. isSet,
 * toggled by setButton or Escape, stops touch handling while the menu is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L51M : MonoBehaviour
{
	//属性
	float height,width;
	/// <summary>
	/// count is the number of presses left, shown in number; it reaches zero after ten calls to
	/// buttons.
	/// </summary>
	byte level=51,count=10;
	bool isSet=false,isGuoguan=false;
	Vector3 wp;
	Vector2 touchPos;
	//参数
	public Camera mainCamera;
	public GameObject backGround,transition,green,warn;
	public Button butt;
	public GameObject menuBack,menu,UIbar,set_button;
	public Text text,number;
	public AudioClip[] ac=new AudioClip[4];

	// Use this for initialization
	void Start () 
	{
		height=Screen.height;
		width=Screen.width;		
		// Half the view height is height*0.005 world units, so a 640-pixel-tall screen shows 6.4
		// units from top to bottom.
		mainCamera.orthographicSize=height*0.005f;
		// Scales are relative to a 384x640 layout, so on a 768x1280 screen both axes scale by 2.
		backGround.transform.localScale=new Vector3(width/384f,height/640f,1f);
		warn.transform.localScale=backGround.transform.localScale;
		
		transition.transform.localScale=new Vector3(width/350,height/640f,1f);
		// Slides the cover to x = width/80 over two seconds to reveal the level. Menu choices
		// later move it back to the origin before a scene change.
		iTween.MoveTo(transition,new Vector3(width/80f,0,0),2f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200f,height+200f);
		menu.transform.position=new Vector3(-width/50f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		
		admob.Admob.Instance ().initAdmob ("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each frame removes 3/255 of alpha, so a full-opacity flash from buttons fades in about
		// 85 frames. The check stops the fade once alpha is no longer above zero.
		if(warn.GetComponent<SpriteRenderer>().color.a>0)
		{
			warn.GetComponent<SpriteRenderer>().color-=new Color32(0,0,0,3);
		}
		
		// While the menu is open, touches are ignored.
		if(isSet==true)
		{
			
		}
		else if(isGuoguan==true)
		{
			if(Input.touchCount==1)
			{			
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);		
				touchPos=new Vector2(wp.x,wp.y);
				// Equality means the collider OverlapPoint found at the touch is green's.
				// Disabling it right after keeps later frames from starting the transition again.
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos))
				{				
					green.GetComponent<CircleCollider2D>().enabled=false;				
					iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);			
					StartCoroutine(wait(2));
				}
			}
		}
		
		// Escape toggles the menu the same way setButton does, without the click sound.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(isSet==false)
			{
				isSet=true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0f,0f,90f),1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet=false;
				iTween.MoveTo(menu,new Vector3(-width/50f,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0f,0f,-90f),1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	/// <summary>
	/// Opening slides the menu to the origin, turns set_button to 90 degrees and shows the banner.
	/// Closing reverses each step and removes the banner.
	/// </summary>
	public void setButton()
	{
		GetComponent<AudioSource>().clip=ac[1];
		GetComponent<AudioSource>().Play();
		if(isSet==false)
		{
			isSet=true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0f,0f,90f),1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet=false;
			iTween.MoveTo(menu,new Vector3(-width/50f,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0f,0f,-90f),1);
			admob.Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// num 1 reloads this level, 2 goes to the next and 3 loads the menu scene. The banner is
	/// removed for any num, even when case 2 is refused.
	/// </summary>
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip=ac[1];
		GetComponent<AudioSource>().Play();
		switch(num)
		{
			case 1:
				iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);
				StartCoroutine(wait(num));			
				break;
			case 2:
				// Entry level is the next level's (index n is saved as Level_n+1), so 0 there
				// refuses the move and shows text for one second.
				if(levelData.levelState[level]==0)
				{
					text.enabled=true;
					StartCoroutine(wait2(1));
				}
				else
				{
					iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);			
					StartCoroutine(wait(num));
				}			
				break;
			case 3:
				iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);			
				StartCoroutine(wait(num));				
				break;
		}
		admob.Admob.Instance().removeBanner();
	}
	public void buttons()
	{
		// count is a byte: a tap at zero, before the button is destroyed, does nothing, so it
		// never drops below 0 and wraps.
		if(count==0) return;
		GetComponent<AudioSource>().clip=ac[3];
		GetComponent<AudioSource>().Play();
		count--;
		number.text=count.ToString();
		// Resets warn to full opacity; Update then fades it.
		warn.GetComponent<SpriteRenderer>().color=new Color32(255,255,255,255);
		if(count==0)
		{
			StartCoroutine(wait2(2));
		}
	}
	/// <summary>
	/// Plays ac[0] and waits a second to match the one-second cover slide, then loads a scene. num
	/// 4 loads nothing; it only drops the banner eight seconds after the call, and only if the menu
	/// is closed.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip=ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) 
		{
			case 1:
				Application.LoadLevel("level_"+level);
				break;
			case 2:
				Application.LoadLevel("level_"+(level+1));
				break;
			case 3:
				Application.LoadLevel("menu");
				break;
			case 4:
				yield return new WaitForSeconds(7f);
				if(!isSet) admob.Admob.Instance().removeBanner();
				break;
		}
	}
	IEnumerator wait2(int num)
	{
		switch (num) 
		{
			case 1:
				yield return new WaitForSeconds(1);
				text.enabled=false;
				break;
			case 2:
				// Until the button is destroyed, further presses return early because count is
				// zero.
				yield return new WaitForSeconds(0.3f);
				GetComponent<AudioSource>().clip=ac[2];
				GetComponent<AudioSource>().Play();
				Destroy(butt.gameObject);
				isGuoguan=true;
				
				// Index 50 is saved as Level_51 with value 2. Indexes 51 and 52 (Level_52,
				// Level_53) are set to 1 unless already 2, so an entry of 2 is never lowered.
				if(levelData.levelState[level-1]!=2)
				{
					levelData.levelState[level-1]=2;
					PlayerPrefs.SetInt("Level_"+(level),2);
				}	
				if(levelData.levelState[level]!=2)
				{
					levelData.levelState[level]=1;
					PlayerPrefs.SetInt("Level_"+(level+1),1);
				}
				if(levelData.levelState[level+1]!=2)
				{
					levelData.levelState[level+1]=1;
				    PlayerPrefs.SetInt("Level_"+(level+2),1);
				}
				// From here Update reacts to touches on green because isGuoguan is set.
				green.GetComponent<SpriteRenderer>().sortingOrder=0;		
				break;
		}
	}
}
