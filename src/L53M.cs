/*
 * Runs a level where two pieces can be dragged and a code is entered on a keypad. keyButton opens
 * and closes numpad, whose L53_keyboard component reports State 1 once the right code is entered.
 * Update then clears the level in that same frame: it saves progress, activates power and disables
 * key_button. Until then, Update drags whichever piece the finger first touches. After clearing, a
 * touch on green covers the screen and loads the next level, and isSet pauses all touch handling
 * while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L53M : MonoBehaviour
{
	//属性
	float height,width;
	/// <summary>
	/// flag is the index of the grabbed piece; i is 1 while numpad is open and 0 while it is
	/// closed.
	/// </summary>
	byte level=53,flag=0,i=0;
	/// <summary>
	/// isLock keeps the grab for the rest of the touch.
	/// </summary>
	bool isSet=false,isGuoguan=false,isLock=false;
	Vector3 wp;
	Vector2 touchPos,touchMove;
	//参数
	public Camera mainCamera;
	public GameObject backGround,transition,power,green,numpad;
	public GameObject menuBack,menu,UIbar,set_button;
	public GameObject[] numbers=new GameObject[2];
	public Button key_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];
	
	// Use this for initialization
	void Start () 
	{
		height=Screen.height;
		width=Screen.width;		
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384f,height/640f,1f);
		
		transition.transform.localScale=new Vector3(width/350,height/640f,1f);
		iTween.MoveTo(transition,new Vector3(width/80f,0,0),2f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200f,height+200f);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		
		admob.Admob.Instance ().initAdmob ("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isSet==true)
		{
			
		}
		else if(isGuoguan==true)
		{
			if(Input.touchCount==1)
			{			
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);		
				touchPos=new Vector2(wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos))
				{				
					green.GetComponent<CircleCollider2D>().enabled=false;				
					iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);			
					StartCoroutine(wait(2));
				}
			}
		}
		else if(numpad.GetComponent<L53_keyboard>().State==1)
		{
			isGuoguan=true;			
			GetComponent<AudioSource>().clip=ac[2];
			GetComponent<AudioSource>().Play();
			
			// levelState[52] is saved as Level_53 with value 2. Entries 53 and 54 (Level_54,
			// Level_55) become 1 unless already 2.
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
			
			power.SetActive(true);
			// Keeps the keypad button off after clearing.
			key_button.interactable=false;
			green.GetComponent<SpriteRenderer>().sortingOrder=0;			
		}
		else
		{
			if(Input.touchCount==1)
			{			
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);		
				touchPos=new Vector2(wp.x,wp.y);
				// A touch first grabs a piece, and moves it until the finger lifts, even if it slides
				// off the piece; a one-frame tap lets go of it at once.
				if(isLock==false)
				{				
					// numbers[0] is tested first; flag keeps the index of whichever piece matched.
					for(byte j=0;j<2;j++)
					{
						if(numbers[j].GetComponent<BoxCollider2D>()==Physics2D.OverlapPoint(touchPos))
						{				
							flag=j;
							isLock=true;					
							break;
						}
					}
				}
				if(isLock==true)
				{
					if(Input.GetTouch(0).phase==TouchPhase.Moved)
					{
						touchMove=Input.GetTouch(0).deltaPosition;
						// deltaPosition is in pixels and 0.02 turns it into world units, so a
						// 50-pixel swipe moves the piece one unit.
						numbers[flag].transform.Translate(touchMove.x*0.02f,touchMove.y*0.02f,0f);
					}
					if(Input.GetTouch(0).phase==TouchPhase.Ended)
					{
						isLock=false;
					}
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(isSet==false)
			{
				isSet=true;
				// The keypad button is off while the menu is open. On close it comes back only if
				// the level is not cleared.
				key_button.interactable=false;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0f,0f,90f),1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet=false;
				key_button.interactable=!isGuoguan;
				iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0f,0f,-90f),1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	public void setButton()
	{
		GetComponent<AudioSource>().clip=ac[1];
		GetComponent<AudioSource>().Play();
		if(isSet==false)
		{
			isSet=true;
			key_button.interactable=false;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0f,0f,90f),1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet=false;
			key_button.interactable=!isGuoguan;
			iTween.MoveTo(menu,new Vector3(-width/50,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0f,0f,-90f),1);
			admob.Admob.Instance().removeBanner();
		}
	}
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
	/// <summary>
	/// Opening scales numpad to full size and activates it. Closing shrinks it to 0.1, and wait2(2)
	/// deactivates it half a second later.
	/// </summary>
	public void keyButton()
	{
		GetComponent<AudioSource>().clip=ac[1];
		GetComponent<AudioSource>().Play();
		if(i==0)
		{
			i=1;
			iTween.ScaleTo(numpad,new Vector3(1,1,0),1f);
			numpad.SetActive(true);
		}
		else
		{
			i=0;
			iTween.ScaleTo(numpad,new Vector3(0.1f,0.1f,0),1f);
			StartCoroutine(wait2(2));
		}
	}
	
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
				yield return new WaitForSeconds(0.5f);
				// Skips deactivation if keyButton reopened numpad during that half second.
				if(i == 0) numpad.SetActive(false);
				break;
		}
	}
}
