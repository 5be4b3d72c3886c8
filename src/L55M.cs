/*
 * Runs a level in which a UI button grows by 0.2 per frame while it is narrower than 450, and each
 * call to key shrinks it by 4. Getting its width below 180 solves the level: progress is saved,
 * the button is hidden and, one second later, a tap on green leads to level 56. Screen scaling,
 * the settings menu, the banner timeout and the scene-loading wait coroutine behave as in the
 * other levels, but no interstitial is used.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L55M : MonoBehaviour {
	
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public Button button;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac=new AudioClip[3];
	
	private float height;
	private float width;
	private byte level;
	/// <summary>
	/// While true, Update skips both the growth and the taps, which pauses the level behind the
	/// menu.
	/// </summary>
	private bool isSet=false;
	/// <summary>
	/// Becomes true only through wait2(2), one second after the win; until then Update keeps
	/// growing the button.
	/// </summary>
	private bool isGuoguan=false;
	
	private Vector3 wp;
	private Vector2 touchPos;
	
	void Start () {
		level=55;
		height=Screen.height;
		width=Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384.0f,height/640.0f,1);
		transition.transform.localScale=new Vector3(width/350.0f,height/640.0f,1);
		iTween.MoveTo(transition,new Vector3(width/80.0f,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200.0f,height+200.0f);
		menu.transform.position=new Vector3(-width/50.0f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30.0f,14);
		
		admob.Admob.Instance().initAdmob("ADMOB_BANNER_ID","ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
	}
	
	void Update(){
		if(isSet==true){
		}else if(isGuoguan==false){
			// Growth is per frame, so it depends on frame rate. At 60 frames per second the button
			// gains 12 per second, and one key press cancels 20 frames of growth. It can end just
			// past 450, for example 449.9 to 450.1.
			if(button.GetComponent<RectTransform>().sizeDelta.x<450){
				button.GetComponent<RectTransform>().sizeDelta+=new Vector2(0.2f,0.2f);
			}
			// Below 180 the level counts as solved; each tap in key shrinks it by 4. The button is
			// hidden below, so this block runs once.
			if(button.gameObject.activeSelf && button.GetComponent<RectTransform>().sizeDelta.x<180){
				transform.GetComponent<AudioSource>().clip=ac[2];
				transform.GetComponent<AudioSource>().Play();
				// isGuoguan is set a second later.
				StartCoroutine(wait2(2));
				if(levelData.levelState[level-1]!=2){
					levelData.levelState[level-1]=2;
					PlayerPrefs.SetInt("Level_"+level,2);
				}
				if(levelData.levelState[level]!=2){
					levelData.levelState[level]=1;
					PlayerPrefs.SetInt("Level_"+(level+1),1);
				}
				if(levelData.levelState[level+1]!=2){
					levelData.levelState[level+1]=1;
					PlayerPrefs.SetInt("Level_"+(level+2),1);
				}
				button.gameObject.SetActive(false);
				green.GetComponent<SpriteRenderer>().sortingOrder=0;
			}
		}else if(Input.touchCount==1){
			wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			touchPos=new Vector2(wp.x,wp.y);
			// Disabling green's collider stops later frames from matching, so the scene change
			// starts once.
			if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){
				green.GetComponent<CircleCollider2D>().enabled=false;
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine(wait(2));
			}
		}
		
		// Escape toggles the same menu state as setButton, without the click sound.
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
	/// Opening slides the menu in, rotates the button and shows the banner; closing reverses all
	/// three.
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
	/// 1 reloads this level, 2 goes to level 56 if levelState[55] is nonzero (otherwise the text
	/// shows for one second), and 3 goes to the menu. The banner is removed in every case.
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
	/// Each press shrinks both dimensions by 4, whatever number is passed.
	/// </summary>
	public void key(int number){
		transform.GetComponent<AudioSource>().clip=ac[1];
		transform.GetComponent<AudioSource>().Play();
		button.GetComponent<RectTransform>().sizeDelta-=new Vector2(4,4);
	}
	
	/// <summary>
	/// Plays the transition sound and waits one second. Cases 1 to 3 then load a scene; case 4
	/// waits seven more seconds and hides the banner if the menu is closed.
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
	/// Each case waits one second before acting: 1 hides the text and 2 marks the level solved.
	/// </summary>
	IEnumerator wait2(int num){
		switch (num){
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled=false;
			break;
		case 2:
			yield return new WaitForSeconds(1);
			isGuoguan=true;
			break;
		}
	}
}
