/*
 * Runs the colour-mixing scene: three sliders set the background colour, and the level is solved
 * when they read exactly 6, 16 and 25. On that frame Update plays the success sound, saves
 * progress and locks the sliders, and a later tap on green shows the interstitial if it is ready
 * and moves on. The settings toggle, the menu choices and the wait coroutines follow the same
 * pattern as the other level scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using admob;

public class L18M : MonoBehaviour {
	byte level;
	float height;
	float width;
	bool isSet;
	bool isGuoguan;
	Vector3 wp;
	Vector2 touchPos;
	/// <summary>
	/// Holds the Admob instance so that Update can check and show the interstitial that Start asks
	/// to load.
	/// </summary>
	Admob ad;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject redSlide;
	public GameObject greenSlide;
	public GameObject blueSlide;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
  	public AudioClip[] ac = new AudioClip[3]; 

	void Start () {
		level=18;
		height=Screen.height;
		width=Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2.0f);
		
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30, 14);

		Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
		ad = Admob.Instance ();
		if(!ad.isInterstitialReady()){
			ad.loadInterstitial();
		}
	}
	void Update () {
		//已经guoguan
		if(isSet){			
		}else if(isGuoguan){
			if(Input.touchCount==1){
				wp= Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);

				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// Disabling the collider stops later frames of the same tap from triggering
					// the ad and transition again.
					green.GetComponent<CircleCollider2D>().enabled=false;

					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}
					
					iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
					StartCoroutine(wait(2));
				}
			} 
		}else if(redSlide.GetComponent<Slider>().value==6&&greenSlide.GetComponent<Slider>().value==16&&blueSlide.GetComponent<Slider>().value==25){
			isGuoguan=true;
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			// For level 18, levelState[17] becomes 2 under key Level_18, and levelState[18] and
			// [19] (keys Level_19 and Level_20) become 1 unless they are already 2.
			if(levelData.levelState[level-1]!=2){
				levelData.levelState [level-1] = 2;
				PlayerPrefs.SetInt("Level_"+level,2);
			}
			if(levelData.levelState[level]!=2){
				levelData.levelState [level ] = 1;
				PlayerPrefs.SetInt("Level_"+(level+1),1);			
			}
			if(levelData.levelState[level+1]!=2){
				levelData.levelState [level+1]=1;
				PlayerPrefs.SetInt("Level_"+(level+2),1);			
			}
			
			// Disabling the sliders keeps the solved values fixed while the scene waits for the
			// tap on green.
			redSlide.GetComponentInChildren<Slider>().enabled = false;
			greenSlide.GetComponentInChildren<Slider>().enabled = false;
			blueSlide.GetComponentInChildren<Slider>().enabled = false;
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}
		// Shown on every frame the menu is closed, the solving one too, so the last value shows.
		if(!isSet){
			// Each slider value is multiplied by 8 and cast to a byte, so the solving values 6, 16
			// and 25 give the colour (48, 128, 200).
			backGround.GetComponent<SpriteRenderer>().color = new Color32((byte)(redSlide.GetComponent<Slider>().value*8),(byte)(greenSlide.GetComponent<Slider>().value*8),(byte)(blueSlide.GetComponent<Slider>().value*8),255);
			//slider上显示数字
			redSlide.GetComponentInChildren<Text>().text=redSlide.GetComponent<Slider>().value.ToString();
			greenSlide.GetComponentInChildren<Text>().text=greenSlide.GetComponent<Slider>().value.ToString();
			blueSlide.GetComponentInChildren<Text>().text=blueSlide.GetComponent<Slider>().value.ToString();
		}
		
		// The menu and banner toggle here matches setButton, without its sound.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet=true;
				iTween.MoveTo(menu, new Vector3(0,0,0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0,0,90), 1.0f);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}else{
				isSet=false;
				iTween.MoveTo(menu, new Vector3(-width/50,0,0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0,0,-90), 1.0f);
				Admob.Instance().removeBanner();
			}
		}
	}
	//按下设置
	public void setButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet=true;
			iTween.MoveTo(menu, new Vector3(0,0,0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0,0,90), 1.0f);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}else{
			isSet=false;
			iTween.MoveTo(menu, new Vector3(-width/50,0,0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0,0,-90), 1.0f);
			Admob.Instance().removeBanner();
		}
	}
	//按下菜单
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
			StartCoroutine(wait(num));
			break;
		case 2:
			// The next level opens only if its state is not 0; otherwise text shows for one
			// second.
			if(levelData.levelState[level]==0){
				text.enabled=true;
				StartCoroutine(wait2(1));//1s停
			}else{
				iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
			StartCoroutine(wait(num));
			break;
		}
		Admob.Instance().removeBanner();
	}
	//结束
	IEnumerator wait(int num){
		// Every call plays ac[0] first, including the wait(4) call from Start.
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:Application.LoadLevel("level_"+level);break;
		case 2:Application.LoadLevel("level_"+(level+1));break;
		case 3:Application.LoadLevel("menu");break;
		case 4:yield return new WaitForSeconds(7);
			if(!isSet) Admob.Instance().removeBanner();
			break;
		}
	}
	IEnumerator wait2(int num){
		// Hides the message that menuButton showed, one second after it appeared.
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:text.enabled=false;break;
		}
	}
}
