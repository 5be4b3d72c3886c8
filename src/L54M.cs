/*
 * Runs a puzzle level in which four spiders hang on lines and are dragged up or down until their
 * heights fall strictly from spider 0 to spider 3. Start sizes the camera, background and menu to
 * the screen, shuffles which spider sits in which horizontal slot, and sets up banner and
 * interstitial ads. Each Update frame checks, in order, the open settings menu, the solved state
 * (waiting for a tap on green), the win test, then dragging. Progress is written to both
 * levelData.levelState and PlayerPrefs. The wait coroutine plays a sound, pauses one second and
 * then loads a scene or removes the banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L54M : MonoBehaviour {

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject menu;
	public GameObject menuBack;
	/// <summary>
	/// Paired by index with lines: lines[i] is the thread of spiders[i], and the win test reads the
	/// spiders in index order.
	/// </summary>
	public GameObject[] spiders=new GameObject[4];
	public GameObject[] lines=new GameObject[4];
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];

	/// <summary>
	/// Cached screen size in pixels; every world-space size and offset in this class is derived
	/// from these two values.
	/// </summary>
	private float height;
	private float width;
	private float distance;
	private byte level;
	/// <summary>
	/// Index of the spider being dragged; it is only meaningful while isLock is true.
	/// </summary>
	private byte flag;
	private bool isSet=false;
	/// <summary>
	/// Set once the level is solved; from then on Update only waits for a tap on green.
	/// </summary>
	private bool isGuoguan=false;
	private bool isLock=false;
	
	private Vector3 wp;
	private Vector2 touchPos;
	private Vector2 touchMove;

	private admob.Admob ad;

	void Start () {
		level=54;
		height=Screen.height;
		width=Screen.width;
		// The orthographic size is half the view height, so the top edge of the view sits at y =
		// height*0.005. A 1280-pixel screen gives 6.4 units, and the lines are measured up to that
		// edge.
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384.0f,height/640.0f,1);
		transition.transform.localScale=new Vector3(width/350.0f,height/640.0f,1);
		// Slides the transition cover off to the right over two seconds, revealing the level.
		iTween.MoveTo(transition,new Vector3(width/80.0f,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200.0f,height+200.0f);
		// Parks the settings menu off-screen to the left; setButton and Escape move it to the
		// origin and back here.
		menu.transform.position=new Vector3(-width/50.0f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30.0f,14);

		shuffle();

		admob.Admob.Instance().initAdmob("ADMOB_BANNER_ID","ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		// wait(4) removes the banner after 1 + 7 = 8 seconds, unless the settings menu is open by
		// then.
		StartCoroutine(wait(4));
		ad=admob.Admob.Instance();
		// Preloads the interstitial so that it can be shown on the winning tap.
		if(!ad.isInterstitialReady())
		   ad.loadInterstitial();
	}
	
	void Update(){
		if(isSet==true){
		}else if(isGuoguan==true){
			if(Input.touchCount==1){
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				// OverlapPoint returns a single collider at the point, so the tap counts only when
				// the collider found there is green's.
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
					// With the collider off, later frames no longer match, so the transition and
					// the scene load start only once.
					green.GetComponent<CircleCollider2D>().enabled=false;
					if(ad.isInterstitialReady())
						ad.showInterstitial();
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait(2));
				}
			}
		}else if(spiders[0].transform.position.y>spiders[1].transform.position.y &&
		   spiders[1].transform.position.y>spiders[2].transform.position.y &&
		   spiders[2].transform.position.y>spiders[3].transform.position.y){
			// Only strictly descending heights win; two spiders at equal heights do not. Setting
			// isGuoguan below sends later frames to the tap branch, so this sound and the saving
			// run only once.
			transform.GetComponent<AudioSource>().clip=ac[2];
			transform.GetComponent<AudioSource>().Play();
			// levelState is 0-based and the PlayerPrefs keys are 1-based: level 54 is index 53 and
			// key Level_54. State 2 marks the level as completed.
			if(levelData.levelState[level-1]!=2){
				levelData.levelState[level-1]=2;
				PlayerPrefs.SetInt("Level_"+level,2);
			}
			// Unlocks the next two levels (indexes 54 and 55, keys Level_55 and Level_56) with
			// state 1, but never downgrades a level that is already completed.
			if(levelData.levelState[level]!=2){
				levelData.levelState[level]=1;
				PlayerPrefs.SetInt("Level_"+(level+1),1);
			}
			if(levelData.levelState[level+1]!=2){
				levelData.levelState[level+1]=1;
				PlayerPrefs.SetInt("Level_"+(level+2),1);
			}
			isGuoguan=true;
			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}else if(Input.touchCount==1){
			wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			touchPos=new Vector2(wp.x,wp.y);
			// The first touch frame only picks a spider; dragging starts on later frames while
			// isLock holds, and the release is checked on the first frame too.
			if(isLock==false){
				for(byte i=0;i<4;i++){
					if(spiders[i].GetComponent<BoxCollider2D>()==Physics2D.OverlapPoint(touchPos)){
						flag=i;
						isLock=true;
						break;
					}
				}
			}else if(isLock==true){
				if(Input.GetTouch(0).phase==TouchPhase.Moved){
					touchMove=Input.GetTouch(0).deltaPosition;
					// Translate moves the spider along its own y axis by 0.02 units per pixel of
					// finger movement, so a 50-pixel drag moves it 1 unit.
					spiders[flag].transform.Translate(0,touchMove.y*0.02f,0);
					// This is the length from the spider up to the top edge. With the edge at 6.4
					// and the spider at 2.4, the line gets y scale 4 and its center is placed at
					// 2.4 + 2 = 4.4.
					distance=height*0.005f-spiders[flag].transform.position.y;
					lines[flag].transform.localScale=new Vector3(1,distance,1);
					lines[flag].transform.position=new Vector3(lines[flag].transform.position.x,distance*0.5f+spiders[flag].transform.position.y,lines[flag].transform.position.z);
				}
			}
			if(Input.GetTouch(0).phase==TouchPhase.Ended){
				isLock=false;
			}
		}
		
		// Escape toggles the menu exactly as setButton does, but without playing the click sound.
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
	/// Toggles the settings menu. Opening it slides the menu in, rotates the button and shows the
	/// banner; closing it reverses all three. While isSet is true, Update skips all gameplay.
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
	/// num 1 replays this level, 2 goes to the next level and 3 goes to the menu. Level 2 requires
	/// levelState[level] to be nonzero; otherwise text is shown for one second. The banner is
	/// removed whatever num is.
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
	/// First sizes each line so that it reaches from its spider up to the top edge. Then it makes
	/// ten random swaps of x position between spider temp and spider 3, leaving every height
	/// unchanged. A draw of 3 swaps spider 3 with itself.
	/// </summary>
	void shuffle(){
		for(byte i=0;i<4;i++){
			distance=height*0.005f-spiders[i].transform.position.y;
			lines[i].transform.localScale=new Vector3(1,distance,1);
			lines[i].transform.position=new Vector3(lines[i].transform.position.x,distance*0.5f+spiders[i].transform.position.y,lines[i].transform.position.z);
		}
		for(byte i=0;i<10;i++){
			int temp=Random.Range(0,4);
			Vector3 v=spiders[temp].transform.position;
			spiders[temp].transform.position=new Vector3(spiders[3].transform.position.x,spiders[temp].transform.position.y,spiders[temp].transform.position.z);
			lines[temp].transform.position=new Vector3(lines[3].transform.position.x,lines[temp].transform.position.y,lines[temp].transform.position.z);
			spiders[3].transform.position=new Vector3(v.x,spiders[3].transform.position.y,spiders[3].transform.position.z);
			lines[3].transform.position=new Vector3(v.x,lines[3].transform.position.y,lines[3].transform.position.z);
		}
	}
	
	/// <summary>
	/// Cases 1 to 3 load a scene after one second. Case 4 waits a further seven seconds and then
	/// removes the banner, but only while the menu is closed.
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
	/// Waits one second and then either hides the locked-level text (1) or marks the level solved
	/// (2).
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch (num){
		case 1:
			text.enabled=false;
			break;
		case 2:
			isGuoguan=true;
			break;
		}
	}
}
