/*
 * Runs level 8, where the scrollbars in scr drain toward 0 every frame. The level is won on the
 * first frame in which all of them are above 0 at once. The win plays a clip and saves progress. A
 * touch on green then shows an interstitial if one is ready, slides the transition back and loads
 * the next scene through wait. While the menu toggled by Escape or setButton is open, isSet stops
 * the draining and the checks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L8M : MonoBehaviour {

	private float height;
	private float width;
	private bool isSet;
	private bool isGuoguan;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject menu;
	public GameObject menuBack;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];
	/// <summary>
	/// Update and scrCheck fetch the Scrollbar component from each of these objects every frame.
	/// </summary>
	public GameObject[] scr = new GameObject[10];
	private byte level;
	private admob.Admob ad;
	private Vector3 wp;
	private Vector2 touchPos;

	void Start () {
		level = 8;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width/50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width - 30, 14);

		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
		// Loads an interstitial now so that one may be ready when green is touched after the win.
		ad = admob.Admob.Instance ();
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}
	

	void Update () {
		if(isSet){
		}else if(isGuoguan){
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// Disabling the collider lets this touch fire only once.
					green.GetComponent<CircleCollider2D> ().enabled=false;
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait (2));
				}
			}
		}else{
			for(byte num=0;num<scr.Length;num++){
				if(scr[num].GetComponent<Scrollbar>().value >0){
					// Drains 0.18 per second, so a bar at 1 empties in about 5.6 seconds; bars
					// already at 0 are left alone.
					scr[num].GetComponent<Scrollbar>().value-=0.18f*Time.deltaTime;
				}
			}

			// Runs after the draining in the same frame, so a bar that has just reached 0 blocks
			// the win.
			if (scrCheck ()) {
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();
				isGuoguan = true;
				// For level 8 this writes levelState[7] as 2 and marks indexes 8 and 9 as 1 unless
				// they already hold 2, and the keys "Level_8" to "Level_10" mirror them.
				if (levelData.levelState [level - 1] != 2) {
					levelData.levelState [level - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				if (levelData.levelState [level] != 2) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
				}
				if (levelData.levelState [level + 1] != 2) {
					levelData.levelState [level + 1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
				}
				green.GetComponent<SpriteRenderer>().sortingOrder =0;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}
	public void setButton(){
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	public void menuButton(int num){
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait (num));
			break;
		case 2:
			// A next-level state of 0 blocks moving on and shows the message for a second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine(wait2());
			} else {
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine(wait (num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait (num));
			break;
		}
		admob.Admob.Instance ().removeBanner ();
	}

	/// <summary>
	/// num 1 reloads level_8, 2 loads level_9 and 3 loads menu; 4 waits 7 more seconds and removes
	/// the banner unless the menu is open.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();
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
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	IEnumerator wait2(){
		yield return new WaitForSeconds(1);
		text.enabled=false;
	}

	/// <summary>
	/// Returns false at the first bar at or below 0 and true only when every bar is above 0; an
	/// empty scr returns true.
	/// </summary>
	bool scrCheck(){
		for(byte num=0;num<scr.Length;num++){
			if(scr[num].GetComponent<Scrollbar>().value >0){
				continue;
			}else{
				return false;
			}
		}
		return true;
	}
}
