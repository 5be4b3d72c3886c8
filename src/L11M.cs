/*
 * Runs level 11. Start sizes the camera, background and menu to the screen, places the four rays
 * near the screen edges, shows a banner ad and slides the transition panel away. Each frame,
 * Update either pauses while the settings menu is open, waits for a tap on green once the level is
 * won, or polls the L11_power, L11_ray and colour-sprite states. When the power reports state 1,
 * the level's progress is saved. Button handlers and Escape slide the menu in or out, and the wait
 * coroutine loads the chosen scene after a one-second sound.
 */
using UnityEngine;
using System.Collections;

public class L11M : MonoBehaviour
{
	private float height,width;
	/// <summary>
	/// Set to 11 in Start; used as the scene-name suffix and, minus one, as this level's 0-based
	/// index into levelData.levelState.
	/// </summary>
	private byte level;
	public Camera mainCamera;
	public GameObject backGround,transition;
	public GameObject power,green,circle,col;
	public GameObject menuBack,menu,UIbar,set_button;
	public UnityEngine.UI.Text text;
	/// <summary>
	/// isSet is true while the settings menu is shown and freezes puzzle input; isGuoguan latches
	/// true on completion, after which Update only watches for a tap on green.
	/// </summary>
	private bool isSet,isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public AudioClip[] ac=new AudioClip[3];
	public GameObject[] ray=new GameObject[4];
	public GameObject[] colors=new GameObject[4];
	void Start ()
	{
		level=11;
		height=Screen.height;width=Screen.width;
		// An orthographic size is half the view height in world units, so a 640-pixel-high screen
		// gives 3.2 units and 100 pixels per unit.
		mainCamera.orthographicSize=height*0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale=new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform>().sizeDelta=new Vector2(width+200,height+200);
		menu.transform.position=new Vector3(-width/50,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width-30,14);
		// Rays are inset from the view edges in world units; with a 640-pixel height the top edge
		// is 3.2, so ray[0] sits at y 1.0.
		ray[0].transform.position=new Vector3(0f,height*0.005f-2.2f);
		ray[1].transform.position=new Vector3(-width*0.005f+1.34f,0f);
		ray[2].transform.position=new Vector3(0f,-height*0.005f+3.2f);
		ray[3].transform.position=new Vector3(width*0.005f-1.34f,0f);
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID","YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner,admob.AdPosition.TOP_CENTER,0);
		// wait(4) plays ac[0], then after eight seconds in total removes the banner unless the
		// menu is open by then.
		StartCoroutine(wait(4));
	}
	
	void Update ()
	{
		if (isSet) {
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos=new Vector2(wp.x,wp.y);
				// OverlapPoint returns a single collider at the point, and only green's counts;
				// disabling it afterwards stops later touches from starting another transition and
				// load.
				if(green.GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled=false;
					iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);
					StartCoroutine(wait(2));
				}
			}
		} else {
			// This branch can succeed only once, because isGuoguan sends every later frame to the
			// tap-waiting branch above.
			if(power.GetComponent<L11_power>().State==1) {
				isGuoguan=true;
				GetComponent<AudioSource>().clip=ac[2];GetComponent<AudioSource>().Play();
				// Example for level 11: levelState[10] becomes 2 under key Level_11, and indices
				// 11 and 12 (keys Level_12, Level_13) become 1 unless already 2.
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
				iTween.ScaleTo(power,new Vector3(0.8f,0.8f,1f),1);
				Destroy(circle);Destroy(col);
				// With the power's collider disabled and circle and col destroyed, the puzzle
				// cannot change once it is solved.
				power.GetComponent<CircleCollider2D>().enabled=false;
				green.GetComponent<SpriteRenderer>().sortingOrder=0;
			} else {
				// circle rotates back to zero only in frames where all four rays report IsOff 0,
				// which their laButton sets when a ray is switched off.
				if(ray[0].GetComponent<L11_ray1>().IsOff==0 &&
				   ray[1].GetComponent<L11_ray2>().IsOff==0 &&
				   ray[2].GetComponent<L11_ray3>().IsOff==0 &&
				   ray[3].GetComponent<L11_ray4>().IsOff==0) {
					iTween.RotateTo(circle,new Vector3(0,0,0),1);
				}
				// Each listed sprite channel rises as a ray tints it; once all reach 1, col
				// rotates to zero. colors[3] is tested on red as written.
				if(colors[0].GetComponent<SpriteRenderer>().color.r>=1 &&
				   colors[1].GetComponent<SpriteRenderer>().color.g>=1 &&
				   colors[2].GetComponent<SpriteRenderer>().color.b>=1 &&
				   colors[3].GetComponent<SpriteRenderer>().color.r>=1) {
					iTween.RotateTo(col,new Vector3(0,0,0),1);
				}
			}
		}
		// Escape toggles the menu the same way setButton does, but without the click sound.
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
	/// levelState[level], the next level, is 0, and shows text for one second through wait2.
	/// </summary>
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip=ac[1];GetComponent<AudioSource>().Play();
		switch (num) {
		case 1:
			iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);
			StartCoroutine(wait(num));
			break;
		case 2:
			if(levelData.levelState[level]==0) {
				text.enabled=true;
				StartCoroutine(wait2(1));
			} else {
				iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0f,0f,0f),1);
			StartCoroutine(wait(num));
			break;
		}
		// The banner is removed for every num, including values that match no case.
		admob.Admob.Instance().removeBanner();
	}
	/// <summary>
	/// Returns true only when every ray has a child named Image whose Image component is enabled,
	/// and stops at the first one that is disabled.
	/// </summary>
	private bool check()
	{
		for (byte i = 0; i < ray.Length; i++) {
			if(ray[i].transform.Find("Image").GetComponent<UnityEngine.UI.Image>().enabled) {
				continue;
			} else {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Plays ac[0] and waits one second so the transition can cover the screen before the scene
	/// load. Case 4 loads nothing and waits seven more seconds instead.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip=ac[0];GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_"+level);
			break;
		case 2:
			Application.LoadLevel ("level_"+(level+1));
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
	/// Only num 1 does anything: text is hidden after one second.
	/// </summary>
	IEnumerator wait2(int num)
	{
		switch (num) {
		case 1:
			yield return new WaitForSeconds (1);
			text.enabled=false;
			break;
		}
	}
}
