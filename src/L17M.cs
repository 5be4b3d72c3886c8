/*
 * Runs the pendulum scene: the player drags the pendulum around, and it springs back to upright
 * when released. L17_pendulum counts the target hits, and once State reaches 6 Update saves
 * progress and shows green, which then waits for a tap that leads to the next level. The settings
 * toggle, the menu choices and the wait coroutines work as in the other level scenes, but this
 * scene shows no interstitial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using admob;

public class L17M : MonoBehaviour {
	byte level;
	float height;
	float width;
	bool isSet;
	bool isGuoguan;
	/// <summary>
	/// True from a touch that starts on the pendulum until that touch ends; only while it is true
	/// does sliding rotate the pendulum.
	/// </summary>
	bool isLock;
	Vector3 wp;
	Vector2 touchPos;
	Vector2 touchMov;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
  	public GameObject pendulum;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
  	public AudioClip[] ac = new AudioClip[3]; 

	void Start () {
		level=17;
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
		// Plays ac[0] and, eight seconds later, removes the banner unless the settings menu is
		// open.
		StartCoroutine(wait(4));
	}
	void Update () {
		//已经guoguan
		if(isSet){			
		}else if(isGuoguan){
			if(Input.touchCount==1){
				wp= Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);

				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// Disabling the collider stops later frames of the same tap from starting the
					// transition again.
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
					StartCoroutine(wait(2));
				}
			} 
		}else if(pendulum.GetComponent<L17_pendulum>().State>=6){
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			// For level 17, levelState[16] becomes 2 under key Level_17, and levelState[17] and
			// [18] (keys Level_18 and Level_19) become 1 unless they are already 2.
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
			isGuoguan=true;
			green.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}else if(Input.touchCount==1){
			wp= Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			touchPos=new Vector2(wp.x,wp.y);
			
			//按下摆锤 (not by a touch already ending, whose release the return would skip)
			if(!isLock && Input.GetTouch(0).phase != TouchPhase.Ended && pendulum.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
				isLock=true;
				// Returning here skips the move step in the frame of the grab, so rotation starts
				// from the next frame.
				return;
			}
			if(isLock){
				//滑动
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					touchMov=Input.GetTouch(0).deltaPosition;
					// Only horizontal movement turns the pendulum: a 20 px sideways drag rotates
					// it by 10 degrees around z.
					pendulum.transform.Rotate(new Vector3(0,0,touchMov.x*0.5f));
				}
			}
			//手指离开
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				// Runs on any ending touch, grabbed or not, and eases the pendulum back to
				// rotation 0 over one second.
				isLock=false;
				iTween.RotateTo(pendulum, new Vector3(0,0,0), 1.0f);
			}
		}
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
			// The next level opens only if its state in levelData is not 0; otherwise text shows
			// for one second.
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
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:Application.LoadLevel("level_"+level);break;
		case 2:Application.LoadLevel("level_"+(level+1));break;
		case 3:Application.LoadLevel("menu");break;
		case 4:yield return new WaitForSeconds(7);
			// The check happens after eight seconds in all, so a banner reopened through the
			// settings stays up.
			if(!isSet) Admob.Instance().removeBanner();
			break;
		}
	}
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:text.enabled=false;break;
		}
	}
}
