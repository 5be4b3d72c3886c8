/*
 * Runs one puzzle level. Start sizes the background and UI to the screen, slides the transition
 * bar in, draws a random number from 0 to 9 and switches on the matching subset of the line
 * objects. Each tap on one of twenty buttons toggles that button's "Image" child. lightButton then
 * compares all twenty on/off states with the pattern chosen by that same number, and a full match
 * records progress and shows the power object. After a match, Update waits for a single touch on
 * the green circle, shows an interstitial if one is ready and loads the next scene through
 * wait(2). Escape and setButton share one menu toggle keyed on isSet, which also shows or hides
 * the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L96M : MonoBehaviour {
	
	//声明
	private float height;
	private float width;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	/// <summary>
	/// Segment objects switched on in Start according to number. Indices 0 to 6 are read, so at
	/// least seven entries must be assigned.
	/// </summary>
	public GameObject[] line;
	public GameObject butts;
	public AudioClip[] ac = new AudioClip[3];//0:transition 1:button 2:transition_power
	
	/// <summary>
	/// Twenty toggle buttons. Each needs a child named "Image", and that Image's enabled flag is
	/// the on/off state lightButton reads. Every index from 0 to 19 is read, so all entries must be
	/// filled.
	/// </summary>
	public Button[] buttons =new Button[20];
	
	/// <summary>
	/// Set to 96 in Start. levelData.levelState is indexed at level-1, level and level+1 (95, 96,
	/// 97), and scene names are built from it.
	/// </summary>
	private byte level;
	 
	//设置
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	
	/// <summary>
	/// True while the settings menu is open. It blocks the green-circle touch in Update and stops
	/// wait(4) from removing the banner. isGuoguan, below it, becomes true only when lightButton
	/// finds a full pattern match.
	/// </summary>
	private bool isSet;
	
	//检测是否过关
	private bool isGuoguan;

	private byte curPos;
	/// <summary>
	/// Random puzzle index from 0 to 9. It selects both the visible line segments in Start and the
	/// winning button pattern in lightButton.
	/// </summary>
	private byte number;

	
	//ad
	private Admob ad;
	
	//Touch
	Vector3 wp; // touch position in world space
	Vector2 touchPos; // touch position in 2D world space
	
	/// <summary>
	/// Hint text that menuButton(2) shows when the next level is still locked; wait2(1) hides it
	/// again.
	/// </summary>
	public Text text;
	
	
	void Start () {
		
		// The level number is fixed here and not read from the scene.
		level =96;
		
		////////ui////////
		height = Screen.height;
		width = Screen.width;
		
		//resize the viewport
		mainCamera.orthographicSize = height * 0.005f;
		//resize backGround
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
		
		// The background is scaled against 384x640 and the transition bar against 350x640. A
		// 768x1280 screen therefore gives the background a scale of 2x2. The camera's orthographic
		// size of height*0.005 makes one world unit 100 pixels (1280 px gives size 6.4).
		transition.transform.localScale = new Vector3(width / 350,height / 640, 1);
		//关卡水平条
		iTween.MoveTo(transition, new Vector3(width /80, 0, 0), 2);
		//set_menu
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		// The menu starts off-screen at x = -width/50 in world units. setButton and Escape slide
		// it to x = 0 and back to this same x.
		menu.transform.position = new Vector3(-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
		
		// Random.Range with int arguments excludes the upper bound, so number is 0 to 9.
		number = (byte) Random.Range(0,10);
		
		
		// Each case switches on part of line[0..6]. For example, case 1 shows only 4 and 5, while
		// case 8 shows all seven. There is no default case, because number cannot leave 0 to 9.
		switch(number){
		case 0:
			for(byte i = 0;i < 6 ;i ++){
				line[i].SetActive(true);
			}
			break;
		case 1:
			line[4].SetActive(true);
			line[5].SetActive(true);
			break;
		case 2:
			for(byte i = 0;i < 7;i ++){
				if(i != 1 && i != 4){line[i].SetActive(true);}
			}
				break;
		case 3:
			line[0].SetActive(true);
			for(byte i = 3;i < 7 ;i ++){
				line[i].SetActive(true);
			}
			break;
		case 4:
			line[1].SetActive(true);
			for(byte i = 4;i < 7;i ++){
				line[i].SetActive(true);
			}
			break;
		case 5:
			for(byte i = 0;i < 7;i ++){
				if(i != 2 && i != 5)line[i].SetActive(true);
			}
			break;
		case 6:
			line[6].SetActive(true);
			for(byte i = 0;i < 5 ;i ++){
				line[i].SetActive(true);
			}
			break;
		case 7:
			line[0].SetActive(true);
			line[4].SetActive(true);
			line[5].SetActive(true);
			break;
		case 8:
			for(byte i = 0; i< 7; i++){
				line[i].SetActive(true);
			}
			break;
		case 9:
			for(byte i = 0; i< 7; i++){
				if(i != 2)line[i].SetActive(true);
			}
			break;
		}
		
		// A top banner is shown at once. wait(4) plays the transition clip and removes the banner
		// about eight seconds later (1 s plus 7 s), unless the menu is open by then.
		Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
		
		
		//show ads
		//广告开始
		ad = Admob.Instance();
		// Preloads an interstitial so that it can be shown when the player taps the green circle
		// after clearing.
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
		
	}
	
	/// <summary>
	/// Handles the green-circle touch after a clear, which is ignored while the menu is open, and
	/// the Escape menu toggle.
	/// </summary>
	void Update () {
		//isGuoguan是为了限制提前检测过关条件的
		if(!isSet && isGuoguan == true){
			// Only a single-finger touch counts. Its screen position is converted to world space
			// and passed to Physics2D.OverlapPoint. The collider found there must be green's
			// CircleCollider2D.
			if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2 (wp.x, wp.y);
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    // Disabling the collider stops OverlapPoint from finding it on later frames.
                    // The interstitial and the scene load therefore fire only once, even though
                    // isGuoguan stays true.
                    green.GetComponent<CircleCollider2D>().enabled = false;
					if(ad.isInterstitialReady()){
						ad.showInterstitial();
					}
					
                    // Covers the screen with the transition bar over one second, then wait(2)
                    // loads level_97.
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
		}
		
		// it opens or closes the menu
		// when escape is pressed
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// open the menu				
			if( !isSet )
			{
				// Same toggle as setButton, but without the click sound. Keep both in step when
				// changing positions, rotations or banner calls.
				isSet=true;
				// we move the menu to its place
				iTween.MoveTo( menu, new Vector3(0,0,0), 1.0f);
				iTween.RotateTo( set_button, new Vector3(0,0,90), 1.0f);
				
				// The banner is visible while the menu is open and removed when it closes.
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			}
			// close the menu
			else
			{
				isSet=false;
				// we move the menu outside the screen
				iTween.MoveTo( menu, new Vector3(-width/50,0,0), 1.0f);
				iTween.RotateTo( set_button, new Vector3(0,0,-90), 1.0f);
                Admob.Instance().removeBanner();
			}
		}
		
		
	}
	
	
	/// <summary>
	/// Plays the ac[2] clip and records the clear. levelState[level-1] (this level) becomes 2. The
	/// next two entries become 1 unless they are already 2, so completed levels are never lowered.
	/// PlayerPrefs keys are one higher than the array index: index 95 is saved as "Level_96" and
	/// index 97 as "Level_98". levelState needs at least 98 entries.
	/// </summary>
	void guoGuan(){
		//音效
		GetComponent<AudioSource>().clip = ac[2];
		GetComponent<AudioSource>().Play();

		//记录
		if(levelData.levelState[level-1]!= 2){
			levelData.levelState[level-1] = 2;
			PlayerPrefs.SetInt("Level_" +level,2);
		}
		// Unlocks the following two levels, states 96 and 97, saved as "Level_97" and "Level_98".
		if(levelData.levelState[level]!= 2){
			levelData.levelState[level] = 1;
			PlayerPrefs.SetInt("Level_" +(level+1),1);
		}
		if(levelData.levelState[level+1]!= 2){
			levelData.levelState[level+1] = 1;
			PlayerPrefs.SetInt("Level_" +(level+2),1);
		}
		
		//过关动画
		Destroy(butts);
		// The puzzle controls (butts) are destroyed just before this, and the power object is
		// shown as the clear animation.
		power.SetActive(true);
	}
	
	
	/// <summary>
	/// Called from the settings button. It plays the click clip and then opens or closes the menu
	/// exactly as Escape does in Update.
	/// </summary>
	public void setButton(){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
			// open the menu				
			if( !isSet )
			{
				isSet=true;
				// we move the menu to its place
				iTween.MoveTo( menu, new Vector3(0,0,0), 1.0f);
				iTween.RotateTo( set_button, new Vector3(0,0,90), 1.0f);

				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			}
			// close the menu
			else
			{
				isSet=false;
				// we move the menu outside the screen
				iTween.MoveTo( menu, new Vector3(-width/50,0,0), 1.0f);
				iTween.RotateTo( set_button, new Vector3(0,0,-90), 1.0f);

                Admob.Instance().removeBanner();
			}
	}
	
	
	/// <summary>
	/// num 1 reloads this level and num 3 loads the menu. num 2 loads level_97 only if
	/// levelState[level] (index 96) is not 0; otherwise it shows the hint text for one second.
	/// Every num, including unmatched values, removes the banner.
	/// </summary>
	public void menuButton(int num){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch(num)
		{
		case 1:
			// The transition tween takes one second, matching wait's one-second delay before the
			// scene load.
			iTween.MoveTo(transition, new Vector3(0,0,0), 1);
			StartCoroutine(wait(num));
			break;
		case 2:
			if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo(transition, new Vector3(0,0,0), 1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0,0,0), 1);
			StartCoroutine(wait(num));
			break;
		default:
			break;	
		}
        Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// num must be 0 to 19. After the toggle, the whole board is checked against the pattern for
	/// number. The first mismatch in a loop sets isGuoguan to false and returns. A full match sets
	/// it to true and calls guoGuan.
	/// </summary>
	public void lightButton(int num){
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		
		if(buttons[num].transform.FindChild("Image").GetComponent<Image>().enabled == true){
			buttons[num].transform.FindChild("Image").GetComponent<Image>().enabled = false;
		}else{
			buttons[num].transform.FindChild("Image").GetComponent<Image>().enabled = true;
		}
		
		switch(number){
		// Win pattern: buttons 0 to 13 on, 14 to 19 off.
		case 0:
			for(byte i = 0;i<14;i ++){
				if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
					isGuoguan = false;
					return;
				}
			}
			for(byte i = 14;i<20;i ++){
				if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
					isGuoguan = false;
					return;
				}
			}
			isGuoguan = true;
			guoGuan();
			break;
		
		// Win pattern: buttons 7 to 11 on, every other button off.
		case 1:
			for(byte i = 0;i<7;i ++){
				if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
					isGuoguan = false;
					return;
				}
			}
			for(byte i = 7;i<12;i ++){
				if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
					isGuoguan = false;
					return;
				}
			}
			for(byte i = 12;i<20;i ++){
				if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
					isGuoguan = false;
					return;
				}
			}
			
			isGuoguan = true;
			guoGuan();
			break;
			
		// Win pattern: 0, 2 to 7, 9 to 13, 16 and 17 on; 1, 8, 14, 15, 18 and 19 off. The guard
		// tests the fixed positions and the loops test the ranges.
		case 2:
			if(buttons[1].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[8].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[0].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == false){
			}else{
				for(byte i = 2;i<8; i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 9;i<14; i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}
			break;
			
		// Win pattern: 0, 2, 4 to 13, 16 and 17 on; 1, 3, 14, 15, 18 and 19 off.
		case 3:
			if(buttons[1].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[3].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[0].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[2].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == false){
			}else{
				for(byte i = 4;i<14; i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}
			break;
		// Win pattern: 0 to 2, 7 to 11, 16 and 17 on; 3 to 6, 12 to 15, 18 and 19 off.
		case 4:
			if(buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == true
				&& buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == true
				&& buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == false){
				for(byte i = 0;i<3;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 3;i<7;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 7;i<12;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 12;i<16 ; i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}
			
			
			break;
		// Win pattern: 0 to 2, 4 to 9, 11 to 13, 16 and 17 on; 3, 10, 14, 15, 18 and 19 off.
		case 5:
			if(buttons[3].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[10].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == false
				){}else{
				for(byte i = 0;i<3;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 4;i<10;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 11;i<14;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				
				isGuoguan = true;
				guoGuan();
			}
			break;
		// Win pattern: 0 to 9, 11 to 13, 16 and 17 on; 10, 14, 15, 18 and 19 off.
		case 6:
			if(buttons[10].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == true
				|| buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == false
				|| buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == false){
					
				}else{
				for(byte i = 0;i<10;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 11;i<14;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}
			break;
		
		// Win pattern: 0 and 7 to 13 on; 1 to 6 and 14 to 19 off.
		case 7:
			if(buttons[0].transform.FindChild("Image").GetComponent<Image>().enabled == true){
				
				for(byte i = 1;i<7;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 7;i<14;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 14;i<20;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == true){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}else{}
			break;
			
		// Win pattern: 0 to 13, 16 and 17 on; 14, 15, 18 and 19 off.
		case 8:
			if(buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == true
				&& buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == true){

				for(byte i = 0;i<14;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
				
			}
			break;
			
		// Win pattern: 0 to 2, 4 to 13, 16 and 17 on; 3, 14, 15, 18 and 19 off.
		case 9:
			if(buttons[3].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[14].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[15].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[18].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[19].transform.FindChild("Image").GetComponent<Image>().enabled == false
				&& buttons[16].transform.FindChild("Image").GetComponent<Image>().enabled == true
				&& buttons[17].transform.FindChild("Image").GetComponent<Image>().enabled == true){
					
				for(byte i = 0;i<3;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				for(byte i = 4;i<14;i ++){
					if(buttons[i].transform.FindChild("Image").GetComponent<Image>().enabled == false){
						isGuoguan = false;
						return;
					}
				}
				isGuoguan = true;
				guoGuan();
			}
			break;
		}

	}

	//等待
	IEnumerator wait(int num){
		
		// Plays the transition clip and waits one second so the transition tween can finish. Then
		// num 1 reloads level_96, num 2 loads level_97 and num 3 loads the menu scene. num 4 waits
		// seven more seconds and removes the banner; other values do nothing.
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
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
			// isSet is checked only at this point, so a menu opened during the seven seconds keeps
			// its banner.
			if(!isSet) Admob.Instance().removeBanner();
			break;
		default:
			break;	
		}
	}
	
	/// <summary>
	/// Only num 1 does anything: it hides the hint text after one second. Any other value ends the
	/// coroutine at once.
	/// </summary>
	IEnumerator wait2(int num){
		switch(num){
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled = false;
			break;
		default:
			break;	
		}
	}
}
