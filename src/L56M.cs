/*
 * Runs a level in which six paints are dragged onto six flags. The flags start white, and the
 * level is won when every flag again has the color it was given in the scene. Start records each
 * paint's home position and each flag's scene color, then whitens the flags. A touch picks a paint
 * and sets its L56_1 State to 1; the paint follows the finger, and on release it snaps home with
 * State back to 0, which lets L56_1 recolor a flag on the trigger exit. A win saves progress,
 * shows power and switches Update to waiting for a tap on green.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class L56M : MonoBehaviour {

	public Camera mainCamera;
	public GameObject[] paints;
	public GameObject[] flags;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];

	private float height;
	private float width;
	private byte level;
	private byte flag;
	private bool isSet=false;
	private bool isGuoguan=false;
	private bool isLock=false;

	private Vector3 wp;
	private Vector2 touchPos;

	/// <summary>
	/// Indexed like paints and flags, so both of those arrays need at least six entries.
	/// </summary>
	private Vector3[] positions=new Vector3[6];
	private Color[] colors=new Color[6];

	private admob.Admob ad;

	void Start () {
		level=56;
		height=Screen.height;
		width=Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384.0f,height/640.0f,1);
		transition.transform.localScale=new Vector3(width/350.0f,height/640.0f,1);
		iTween.MoveTo(transition,new Vector3(width/80.0f,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200.0f,height+200.0f);
		menu.transform.position=new Vector3(-width/50.0f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30.0f,14);

		for(byte i=0;i<6;i++){
			positions[i]=paints[i].transform.position;
			colors[i]=flags[i].GetComponent<SpriteRenderer>().color;
			// Color32 white becomes Color(1,1,1,1), which hides the flag's color until a paint
			// sets it.
			flags[i].GetComponent<SpriteRenderer>().color=new Color32(255,255,255,255);
		}
		
		admob.Admob.Instance().initAdmob("ADMOB_BANNER_ID","ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
		ad=admob.Admob.Instance();
		if(!ad.isInterstitialReady())
			ad.loadInterstitial();
	}
	
	void Update(){
		if(isSet==true){
		}else if(isGuoguan==true){
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled=false;
					if(ad.isInterstitialReady())
						ad.showInterstitial();
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait(2));
				}
			}
		}else if(check()==true){
			transform.GetComponent<AudioSource>().clip=ac[2];
			transform.GetComponent<AudioSource>().Play();
			isGuoguan=true;
			// Level 56 is index 55 and key Level_56; state 2 marks it completed.
			if(levelData.levelState[level-1]!=2){
				levelData.levelState[level-1]=2;
				PlayerPrefs.SetInt("Level_"+level,2);
			}
			// Unlocks levels 57 and 58 with state 1 unless they are already completed.
			if(levelData.levelState[level]!=2){
				levelData.levelState[level]=1;
				PlayerPrefs.SetInt("Level_"+(level+1),1);
			}
			if(levelData.levelState[level+1]!=2){
				levelData.levelState[level+1]=1;
				PlayerPrefs.SetInt("Level_"+(level+2),1);
			}
			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}else if(Input.touchCount==1){
			wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			touchPos=new Vector2(wp.x,wp.y);
			if(isLock==false){
				for(byte i=0;i<6;i++){
					if(paints[i].GetComponent<BoxCollider2D>()==Physics2D.OverlapPoint(touchPos)){
						flag=i;
						isLock=true;
						paints[flag].GetComponent<L56_1>().State=1;
						// Returning ends this Update at once, so the release check and the Escape
						// check below are skipped on the frame a paint is picked.
						return;
					}
				}
			}else if(isLock==true){
				// The paint follows the touch at z = 0.
				paints[flag].transform.position=new Vector3(touchPos.x,touchPos.y,0);
			}
			// This also runs when no paint was picked. In that case it resets paints[flag] from
			// the last pick, or paint 0, to its home.
			if(Input.GetTouch(0).phase==TouchPhase.Ended){
				// Snapping home moves the paint out of any flag's trigger, and because State is
				// now 0 that exit recolors the flag. A flag is therefore colored only if the paint
				// is over it when the touch ends, not while the paint is being dragged.
				paints[flag].transform.position=positions[flag];
				paints[flag].GetComponent<L56_1>().State=0;
				isLock=false;
			}
		}
		
		if( Input.GetKeyDown(KeyCode.Escape) ){
			if(isSet==false){
				isSet=true;
				iTween.MoveTo(menu,new Vector3(0,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
			}else if(isSet==true){
				isSet=false;
				iTween.MoveTo(menu,new Vector3(-width/50.0f,0,0),1f);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	
	/// <summary>
	/// Opening slides the menu in, rotates the button and shows the banner; closing reverses them.
	/// Update ignores gameplay while isSet is true.
	/// </summary>
	public void setButton(){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(isSet==false){
			isSet=true;
			iTween.MoveTo(menu,new Vector3(0,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		}else if(isSet==true){
			isSet=false;
			iTween.MoveTo(menu,new Vector3(-width/50.0f,0,0),1f);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	/// <summary>
	/// 1 replays, 2 goes to level 57 only if levelState[56] is nonzero (otherwise the text shows
	/// for one second), and 3 goes to the menu. The banner is always removed.
	/// </summary>
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait(num));
			break;
		case 2:
			if(levelData.levelState[level]==0){
				text.enabled=true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Compares each flag with its recorded color using Unity's Color equality, which tolerates
	/// tiny differences. All six must match.
	/// </summary>
	bool check(){
		if(flags[0].GetComponent<SpriteRenderer>().color==colors[0] &&
		   flags[1].GetComponent<SpriteRenderer>().color==colors[1] &&
		   flags[2].GetComponent<SpriteRenderer>().color==colors[2] &&
		   flags[3].GetComponent<SpriteRenderer>().color==colors[3] &&
		   flags[4].GetComponent<SpriteRenderer>().color==colors[4] &&
		   flags[5].GetComponent<SpriteRenderer>().color==colors[5])
			return true;
		return false;
	}

	/// <summary>
	/// Loads a scene after one second for cases 1 to 3; case 4 hides the banner seven seconds later
	/// if the menu is closed.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip=ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num){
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
			yield return new WaitForSeconds(7);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	/// <summary>
	/// Waits one second, then hides the locked-level text.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch (num){
		case 1:
			text.enabled=false;
			break;
		}
	}
}
