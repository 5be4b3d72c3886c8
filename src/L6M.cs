/*
 * Runs a four-digit combination puzzle for level 6. Four buttons each cycle one digit of num, and
 * each frame Update compares the digits with 5, 3, 6, 2. A match plays the win clip, saves
 * progress and arms a touch on the green object. That touch slides the transition back and loads
 * the next scene through wait. While the menu toggled by Escape or setButton is open, isSet pauses
 * all puzzle checks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L6M : MonoBehaviour {

	private float height;
	private float width;
	private bool isSet;
	/// <summary>
	/// Set once the puzzle is solved; Update then stops checking digits and only watches for a
	/// touch on green.
	/// </summary>
	private bool isGuoguan;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];
	private byte[] num = new byte[4];
	private byte level;
	public Button[] butt = new Button[4];
	private admob.Admob ad;
	private Vector3 wp;
	private Vector2 touchPos;

	void Start () {
		level = 6;
		height = Screen.height;
		width = Screen.width;
		// Gives half the view height in world units, so a 1280-pixel-high screen spans 12.8 units.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		// Parks the menu off-screen to the left; closing the menu returns it to this same x.
		menu.transform.position = new Vector3 (-width/50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width - 30, 14);
		for (byte i=0;i<num.Length;i++) {
			num[i] = 0;
		}

		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Removes the banner about 8 seconds later unless the menu is open at that moment.
		StartCoroutine (wait (4));
		ad = admob.Admob.Instance ();
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}
	

	void Update () {
		if (!isSet) {
			if (!isGuoguan) {
				// Each target equals the top of its digit's cycle in buttons().
				if (num [0] == 5 && num [1] == 3 && num [2] == 6 && num [3] == 2) {
					transform.GetComponent<AudioSource> ().clip = ac [2];
					transform.GetComponent<AudioSource> ().Play ();
					isGuoguan = true;
					// levelState is zero-based while PlayerPrefs keys are one-based: level 6
					// writes levelState[5] and "Level_6" as 2, then sets indexes 6 and 7 to 1
					// unless they already hold 2.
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
					for(byte sum =0;sum<butt.Length;sum++){
						butt [sum].enabled = false;
					}
					green.GetComponent<SpriteRenderer>().sortingOrder =0;
				}
			}else if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					// Disabling the collider keeps the hit from firing again on later frames.
					green.GetComponent<CircleCollider2D> ().enabled=false;
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait (2));
				}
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

	/// <summary>
	/// Opening slides the menu to x = 0, turns the settings button to 90° and shows the banner;
	/// closing reverses each step.
	/// </summary>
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
			// A next-level state of 0 blocks option 2 and shows the message for one second
			// instead.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine(wait2 ());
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
		// Runs for every num, including values no case handles.
		admob.Admob.Instance ().removeBanner ();
	}

	/// <summary>
	/// Digits wrap past their limits, by index 0–5, 0–3, 0–6 and 0–2, so digit 3 goes 0, 1, 2, 0.
	/// </summary>
	public void buttons(int number){
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch(number){
		case 0:
			num [number]++;
			if (num [number] > 5) {
				num [number] = 0;
			}
			break;
		case 1:
			num [number]++;
			if (num [number] > 3) {
				num [number] = 0;
			}
			break;
		case 2:
			num [number]++;
			if (num [number] > 6) {
				num [number] = 0;
			}
			break;
		case 3:
			num [number]++;
			if (num [number] > 2) {
				num [number] = 0;
			}
			break;
		}
	}

	/// <summary>
	/// num 1 reloads this level, 2 loads the next one and 3 the menu scene; 4 instead waits 7 more
	/// seconds and drops the banner only if the menu is closed.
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
}
