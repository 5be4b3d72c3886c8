/*
 * Runs level 9. Setup matches level 11: screen-fitted camera, background, menu, banner and
 * transition. In play, two balls slide back and forth while the player drags two hands sideways or
 * taps above or below the screen's middle to stop or start a ball. The level is won when both
 * hands are green, both balls are stopped, and L9_b1 and L9_b2 report their hand overlapping. A
 * win saves progress, and a tap on green then loads level 10.
 */
using UnityEngine;
using System.Collections;

public class L9M : MonoBehaviour
{
	/// <summary>
	/// flag1 and flag2 hold each ball's direction (0 moving left, 1 moving right); isMove1 and
	/// isMove2 are 1 while a ball moves; flagH is the index of the hand being dragged.
	/// </summary>
	private byte level,flag1 = 0,flag2 = 0,flagH,isMove1=1,isMove2=1;
	private float height,width;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public GameObject backGround,transition;
	public GameObject green,ball1,ball2,menuBack,menu,UIbar,set_button;
	/// <summary>
	/// isLock is true from a touch that begins on a hand until that touch ends.
	/// </summary>
	private bool isSet,isGuoguan,isLock;
	public UnityEngine.UI.Text text;
	public AudioClip[] ac=new AudioClip[3];
	public GameObject[] hands=new GameObject[2];
	void Start ()
	{
		level=9;
		height=Screen.height;width=Screen.width;
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
	}
	void Update ()
	{
		if (isSet) {
			
		} else if(isGuoguan) {
			if(Input.touchCount==1) {
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait(2));
				}
			}
		} else {
			// Win test: hands turn exactly green (g 1) away from the centre and red (g 0) near it,
			// both balls must be stopped, and both ball scripts must report state 1.
			if(hands[0].GetComponent<SpriteRenderer>().color.g==1) {
				if(hands[1].GetComponent<SpriteRenderer>().color.g==1&&isMove1==0&&isMove2==0&&ball1.GetComponent<L9_b1>().State==1&&ball2.GetComponent<L9_b2>().State==1)
				{
					isGuoguan=true;
					GetComponent<AudioSource>().clip=ac[2];GetComponent<AudioSource>().Play();
					green.GetComponent<SpriteRenderer>().sortingOrder=0;
					// For level 9, levelState[8] becomes 2 under key Level_9, and indices 9 and 10
					// (keys Level_10, Level_11) become 1 unless already completed.
					if(levelData.levelState[level-1]!=2) {
						levelData.levelState[level-1]=2;
						PlayerPrefs.SetInt("Level_"+(level),2);
					}
					if(levelData.levelState[level]!=2) {
						levelData.levelState[level]=1;
						PlayerPrefs.SetInt("Level_"+(level+1),1);
					}
					if(levelData.levelState[level+1]!=2) {
						levelData.levelState[level+1]=1;
						PlayerPrefs.SetInt("Level_"+(level+2),1);
					}
				}
			}
			// Each moving ball travels 1 world unit per second along its local x and reverses once
			// past ±2.6. The bound is tested after the step, so a ball can overshoot by one
			// frame's movement.
			if(isMove1==1) {
				if(flag1==0) {
					ball1.transform.Translate(new Vector3(-Time.deltaTime,0,0));
					if(ball1.transform.position.x<=-2.6) {
						flag1=1;
					}
				} else {
					ball1.transform.Translate(new Vector3(Time.deltaTime,0,0));
					if(ball1.transform.position.x>=2.6) {
						flag1=0;
					}
				}
			}
			if(isMove2==1) {
				if(flag2==0) {
					ball2.transform.Translate(new Vector3(-Time.deltaTime,0,0));
					if(ball2.transform.position.x<=-2.6) {
						flag2=1;
					}
				} else {
					ball2.transform.Translate(new Vector3(Time.deltaTime,0,0));
					if(ball2.transform.position.x>=2.6) {
						flag2=0;
					}
				}
			}
			if(Input.touchCount==1) {
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				// A hand is grabbed only by a touch whose first frame lands on its collider. The
				// return ends this Update early, so the Escape check below is skipped in that
				// frame.
				if(!isLock && Input.GetTouch(0).phase==TouchPhase.Began)
				{
					if(hands[0].GetComponent<BoxCollider2D>()==Physics2D.OverlapPoint(touchPos)) {
						flagH=0;isLock=true;
						return;
					}
					if(hands[1].GetComponent<BoxCollider2D>()==Physics2D.OverlapPoint(touchPos)) {
						flagH=1;isLock=true;
						return;
					}
				}
				if(isLock) {
					// The dragged hand follows the touch's x only; its y is kept, and x is clamped
					// to ±2.6.
					hands[flagH].transform.position=new Vector3(touchPos.x,hands[flagH].transform.position.y,0f);
					if(hands[flagH].transform.position.x<-2.6) {
						hands[flagH].transform.position=new Vector3(-2.6f,hands[flagH].transform.position.y,0f);
					}
					if(hands[flagH].transform.position.x>2.6) {
						hands[flagH].transform.position=new Vector3(2.6f,hands[flagH].transform.position.y,0f);
					}
					// The hand is red within 0.25 of x 0 and green elsewhere, so it must be
					// dragged off centre to count toward the win.
					if(hands[flagH].transform.position.x<=0.25&&hands[flagH].transform.position.x>=-0.25) {
						hands[flagH].GetComponent<SpriteRenderer>().color=new Color32(255,0,0,255);
					} else {
						hands[flagH].GetComponent<SpriteRenderer>().color=new Color32(0,255,0,255);
					}
				}
				// A touch that ends a drag only releases the hand. Otherwise a tap at world y 0 or
				// above toggles ball1 and a tap below toggles ball2.
				if(Input.GetTouch(0).phase==TouchPhase.Ended) {
					if(isLock) {
						isLock=false;
					} else if(wp.y>=0) {
						if(isMove1==0) {
							isMove1=1;
						} else {
							isMove1=0;
						}
					} else {
						if(isMove2==0) {
							isMove2=1;
						} else {
							isMove2=0;
						}
					}
				}
			}
		}
		
		// Escape toggles the menu like setButton, without the click sound.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	public void setButton(){
		GetComponent<AudioSource>().clip=ac[1];GetComponent<AudioSource>().Play();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// num 1 replays, 2 goes to the next level and 3 returns to the menu. Case 2 is refused while
	/// the next level's levelState entry is 0, and shows text for one second instead.
	/// </summary>
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip=ac[1];GetComponent<AudioSource>().Play();
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		case 2:
			if(levelData.levelState[level]==0) {
				text.enabled=true;
				StartCoroutine(wait2(1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
				StartCoroutine (wait (num));
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}


	/// <summary>
	/// Plays ac[0] and waits one second before loading. Case 4 instead waits seven more seconds and
	/// removes the banner if the menu is closed.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip=ac[0];GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_"+level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel ("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	/// <summary>
	/// Unlike the level 11 version, the wait happens before the switch, so any num delays one
	/// second; only num 1 then hides text.
	/// </summary>
	IEnumerator wait2(int num)
	{
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			text.enabled=false;
			break;
		}
	}
}
