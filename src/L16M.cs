/*
 * Runs one puzzle scene in which a single touch must visit four marks in a shuffled order. Start
 * fits the camera, background and menu to the screen size, shuffles the marks and starts the
 * banner and interstitial ads. Each frame, Update goes through a chain of states: an open settings
 * menu blocks play; a solved level waits for a tap on green; four filled slots in numbers mark the
 * solve; otherwise the touch is traced and drawLine shows each segment. Scene changes go through
 * menuButton and the wait coroutine, which plays a sound, pauses one second and then loads a
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using admob;

public class L16M : MonoBehaviour {
	/// <summary>
	/// One flag per position in the shuffled marks order. Slot i becomes 1 when marks[i] is reached
	/// in sequence, and Update treats all four at 1 as the solve.
	/// </summary>
	private byte[] numbers = new byte[4];
	float height;
	float width;
	byte level;
	bool isSet;
	bool isGuoguan;
	Vector3 wp;
	Vector2 touchPos;
	/// <summary>
	/// Name of the last mark reached in the current trace. drawLine uses it as the start of the
	/// next segment, and the move loop accepts only the mark that follows it.
	/// </summary>
	string name1;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject[] marks = new GameObject[4];
	public GameObject[] circles = new GameObject[4];
	public GameObject[] lines = new GameObject[6];
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;

	public AudioClip[] ac = new AudioClip[3];
	Admob ad;

	void Start () {
		level=16;
		height=Screen.height;
		width=Screen.width;
		// Half the visible height in world units grows with the pixel height, so a 1280 px tall
		// screen gives 6.4.
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		// Slides the transition cover to x = width/80 (9 for a 720 px wide screen). Scene changes
		// move it back to 0 before the new scene loads.
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2.0f);

		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		// Parks the menu at x = -width/50 (-14.4 for 720 px). Opening the settings slides it to 0,
		// and closing slides it back here.
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30, 14);

		shuffle();

		Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		// wait(4) loads no scene. It plays ac[0] and, eight seconds later, removes the banner
		// unless the settings menu is open at that moment.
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
					// Disabling the collider means later frames of the same tap no longer match,
					// so the interstitial and wait(2) start only once.
					green.GetComponent<CircleCollider2D>().enabled=false;

					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}

					iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
					StartCoroutine(wait(2));
				}
			} 
		}else if(numbers[0]==1 && numbers[1]==1 && numbers[2]==1 && numbers[3]==1){
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			// Setting isGuoguan sends every later frame to the branch above, so the sound and
			// progress saving run once.
			isGuoguan=true;

			// Progress is indexed from zero. For level 16, levelState[15] is this level and
			// becomes 2 under key Level_16, while levelState[16] and [17] (keys Level_17 and
			// Level_18) become 1 unless they are already 2.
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

			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder=0;
		}else if(Input.touchCount==1){
			wp= Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			touchPos=new Vector2(wp.x,wp.y);
			
			//按下第一个点
			if(marks[0].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
				iTween.ScaleTo(circles[0], new Vector3(0.4f,0.45f,1), 0.5f);
				circles[1].SetActive(true);
				name1=marks[0].gameObject.name;
				numbers[0]=1;
			}
			//滑动路线
			if(Input.GetTouch(0).phase==TouchPhase.Moved){
				wp= Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				
				for(byte i=1;i<4;i++){
					//经过点 (only the mark after the previous one, so a mark passed again starts no line)
					if(marks[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos) && circles[i].activeSelf && name1 == marks[i-1].gameObject.name){
						iTween.ScaleTo(circles[i], new Vector3(0.4f,0.45f,1), 0.5f);
						if(i<3)	circles[i+1].SetActive(true);
						drawLine(name1,marks[i].gameObject.name);
						name1=marks[i].gameObject.name;
						numbers[i]=1;
					}
				}
			}
			//手指离开
			if(Input.GetTouch(0).phase==TouchPhase.Ended  && !isGuoguan){
				for(byte j=0;j<4;j++){
					iTween.ScaleTo(circles[j], new Vector3(0.6f,0.6f,1), 0.5f);
					circles[j].SetActive(false);
				}//恢复4个圆初始化大小并隐藏
				for(byte j=0;j<6;j++){
					lines[j].SetActive(false);
				}//隐藏连线
				shuffle ();//打乱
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
	//画线
	void drawLine(string name1, string name2){
		// Maps the unordered pair of names to one of the six lines, so ("m1","m3") and ("m3","m1")
		// both show lines[3]. Equal or unknown names show nothing.
		switch (name1) {
		case "m1":switch(name2){
			case "m2":lines[0].SetActive(true);break;
			case "m3":lines[3].SetActive(true);break;
			case "m4":lines[4].SetActive(true);break;
			}break;
		case "m2":switch(name2){
				case "m1":lines[0].SetActive(true);break;
				case "m3":lines[5].SetActive(true);break;
				case "m4":lines[1].SetActive(true);break;
			}break;
		case "m3":switch(name2){
				case "m1":lines[3].SetActive(true);break;
				case "m2":lines[5].SetActive(true);break;
				case "m4":lines[2].SetActive(true);break;
			}break;
		case "m4":switch(name2){
				case "m1":lines[4].SetActive(true);break;
				case "m2":lines[1].SetActive(true);break;
				case "m3":lines[2].SetActive(true);break;
			}break;
		}
	}
	//按下设置
	public void setButton(){
		// Same toggle as Escape in Update, with the ac[1] sound added.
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
		// 1 reloads this level, 3 loads the menu, and 2 goes on only if the next level's state is
		// not 0; otherwise it shows text for one second. The banner is removed in every case.
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1.0f);
			StartCoroutine(wait(num));
			break;
		case 2:
			if(levelData.levelState[level]==0){
				text.enabled=true;
				StartCoroutine(wait2(1));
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
	//打乱
	void shuffle(){
		//打乱
		for(byte i=0;i<10;i++){
			GameObject temp;
			// Ten swaps of a random slot 0–3 with slot 3. marks and circles use the same j, so
			// each circle stays paired with its mark.
			int j =Random.Range(0,4);

			temp = marks[j];
			marks[j]=marks[3];
			marks[3]=temp;
			
			temp = circles[j];
			circles[j]=circles[3];
			circles[3]=temp;
		}
		//只显示第一个
		circles [0].SetActive (true);
	}
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		// For level 16, 1 loads level_16 and 2 loads level_17.
		case 1:Application.LoadLevel("level_"+level);break;
		case 2:Application.LoadLevel("level_"+(level+1));break;
		case 3:Application.LoadLevel("menu");break;
		case 4:yield return new WaitForSeconds(7);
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
