/*
 * Runs a level cleared by playing a tune on on-screen piano keys. pianoKey plays each key's clip
 * and tracks progress through an eleven-note sequence in clickNum and flag. When Update sees flag
 * reach 11, it sets isGuoguan and starts wait2(2), which plays a sound and saves progress after a
 * second. After that, a touch on green shows an interstitial if one is loaded and moves to the
 * next level. isSet, toggled by setButton or Escape, pauses touch handling and the flag check
 * while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L52M : MonoBehaviour
{
	//属性
	float height,width;
	/// <summary>
	/// clickNum counts correct notes so far and flag counts the same presses. Both reset together,
	/// so they stay equal.
	/// </summary>
	byte level=52,clickNum=0,flag=0;
	bool isSet=false,isGuoguan=false;
	Vector3 wp;
	Vector2 touchPos;
	/// <summary>
	/// Cached in Start for Update to show the interstitial.
	/// </summary>
	admob.Admob ad;
	//参数
	public Camera mainCamera;
	public GameObject backGround,transition,green;
	public GameObject menuBack,menu,UIbar,set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];
	/// <summary>
	/// Indexed by key number 0 to 19; index 0 is played by touching green.
	/// </summary>
	public AudioClip[] pianoAc=new AudioClip[20];

	// Use this for initialization
	void Start () 
	{
		height=Screen.height;
		width=Screen.width;		
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384f,height/640f,1f);
		
		transition.transform.localScale=new Vector3(width/350,height/640f,1);
		iTween.MoveTo(transition,new Vector3(width/80f,0,0),2f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200f,height+200f);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		
		admob.Admob.Instance ().initAdmob ("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");
		admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);

		StartCoroutine(wait(4));
		
		ad = admob.Admob.Instance ();
		// Starts loading an interstitial if none is ready, for the green tap in Update to show.
		if (!ad.isInterstitialReady ()) { ad.loadInterstitial (); }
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
					// Shown only if ready; otherwise the level change goes ahead without it.
					if(ad.isInterstitialReady()){ad.showInterstitial ();}
					iTween.MoveTo(transition,new Vector3(0,0,0),1);			
					StartCoroutine(wait(2));
				}
			}
		}
		else
		{
			if(Input.touchCount==1)
			{			
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);		
				touchPos=new Vector2(wp.x,wp.y);
				// Before the level is cleared, touching the green object only plays note 0, once a
				// touch, and does not count toward the tune.
				if(Input.GetTouch(0).phase==TouchPhase.Began && green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos))
				{				
					GetComponent<AudioSource>().clip=pianoAc[0];
					GetComponent<AudioSource>().Play();
				}
			}
			
			// Checked only here, so a tune completed while the menu is open clears the level once
			// the menu closes. Setting isGuoguan keeps this branch from running again, so wait2(2)
			// starts once.
			if(flag==11)
			{
				isGuoguan=true;
				StartCoroutine(wait2(2));
			}
		}
		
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
	/// Keys outside 1 to 19 match no case and play nothing.
	/// </summary>
	public void pianoKey(int num)
	{
		switch(num)
		{
			// Any key not in the tune plays its note and restarts the sequence from the beginning.
			case 1:
			case 2:
			case 3:
			case 4:
			case 8:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
				GetComponent<AudioSource>().clip=pianoAc[num];
				GetComponent<AudioSource>().Play();
				flag=0;
				clickNum=0;
				break;
			// Each tune key is accepted only at its own positions; the full order is 7, 7, 6, 5,
			// 9, 6, 5, 9, 6, 5, 9. A key at a wrong position resets both counters and does not
			// count as the first note of a new try. For example, pressing 5 first gives clickNum
			// 1, which is not 4, 7 or 10, so both counters return to 0.
			case 5:
				GetComponent<AudioSource>().clip=pianoAc[num];
				GetComponent<AudioSource>().Play();
				clickNum++;
				if(clickNum==4 || clickNum==7 || clickNum==10){flag++;}else{flag=0;clickNum=0;}
				break;
			case 6:
				GetComponent<AudioSource>().clip=pianoAc[num];
				GetComponent<AudioSource>().Play();
				clickNum++;
				if(clickNum==3 || clickNum==6 || clickNum==9){flag++;}else{flag=0;clickNum=0;}
				break;
			case 7:
				GetComponent<AudioSource>().clip=pianoAc[num];
				GetComponent<AudioSource>().Play();
				clickNum++;
				// 7 is accepted only as the first and second notes.
				if(clickNum==1 || clickNum==2){flag++;}else{flag=0;clickNum=0;}
				break;
			case 9:
				GetComponent<AudioSource>().clip=pianoAc[num];
				GetComponent<AudioSource>().Play();
				clickNum++;
				if(clickNum==5 || clickNum==8 || clickNum==11){flag++;}else{flag=0;clickNum=0;}
				break;
		}
	}
	
	/// <summary>
	/// Plays ac[0] and waits one second while the cover slides in, then loads this level, the next
	/// or the menu. num 4 only removes the banner eight seconds in, and only if the menu is closed.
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
		// Both cases wait one second. Case 1 hides the refusal text; case 2 plays ac[2] and
		// records progress.
		yield return new WaitForSeconds(1);
		switch (num) 
		{
			case 1:		
				text.enabled=false;
				break;
			case 2:
				GetComponent<AudioSource>().clip=ac[2];
				GetComponent<AudioSource>().Play();
				
				// Index 51 is saved as Level_52 with value 2. Indexes 52 and 53 become 1 unless
				// already 2.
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
				green.GetComponent<SpriteRenderer>().sortingOrder=0;		
				break;
		}
	}
}
