/*
 * Runs a code-entry level: Start fits the scene to the screen, shows a banner and preloads an
 * interstitial ad. keyButton opens and closes the numpad panel, whose L50_keyboard sets State to 1
 * when the right code is submitted. Update sees that, saves the level as won and disables
 * key_button. A later tap on green shows the interstitial if ready, slides the transition in and
 * loads the next scene through wait. The settings button and Escape toggle isSet, which pauses
 * this logic and disables key_button while the menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L50M : MonoBehaviour
{
	private AudioSource audio;
	private float height;
	private float width;
	/// <summary>
	/// Numpad toggle for keyButton: 0 closed, 1 open.
	/// </summary>
	private byte i = 0;
	private Vector3 wp;//touch point in world space
	private Vector2 touchPos;//touch in 2D
	private Admob ad;
	
	//UI
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public Button key_button;
	public GameObject set_button;
	public Text text;
	
	//logic
	private byte level;
	private bool isSet = false;
	private bool isGuoguan = false;
	
	//sound
	public AudioClip[] ac = new AudioClip[3];
	
	void Start()
	{
		level = 50;
		height = Screen.height;
		width = Screen.width;
		
		//main component
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1);
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);
		
		//menu back
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);//whole screen
		//menu x
		menu.transform.position = new Vector3 (-width/50, 0, 0);//when startup
		//UIbar size
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);//14 is the height
		
		//admob
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		if(!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
	}

	void Update ()
	{
		if(isSet) {
		} else if(isGuoguan) {
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch(0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint(touchPos)) {
					// Disabling the collider keeps later frames of the same touch from starting a
					// second load.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					if(ad.isInterstitialReady()) {
						ad.showInterstitial();
					}
					
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		} else {
			// isGuoguan is set first, so this block runs once after State becomes 1.
			if(numpad.GetComponent<L50_keyboard>().State == 1) {
				isGuoguan = true;
				key_button.interactable = false;
				audio = transform.GetComponent<AudioSource> ();
				audio.clip = ac[2];
				audio.Play ();
				// Saves level 50 (slot 49, key Level_50) as 2, and slots 50 and 51 as 1 unless
				// they are already 2.
				if(levelData.levelState [level - 1] != 2) {
					levelData.levelState [level - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				if(levelData.levelState [level] != 2) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level+1), 1);
				}
				if(levelData.levelState [level + 1] != 2) {
					levelData.levelState [level + 1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level+2) , 1);
				}
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}
		
		if(Input.GetKeyDown (KeyCode.Escape)) {
			if(!isSet) {
				isSet = true;
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				// Closing the menu re-enables key_button only before the win, so the numpad cannot
				// be opened after it.
				key_button.interactable = !isGuoguan;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				Admob.Instance().removeBanner();
			}
		}
	}
	public void setButton ()
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac[1];
		audio.Play ();
		
		if(!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			Admob.Instance().removeBanner();
		}
	}
	
	public void keyButton ()
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac[1];
		audio.Play ();
		
		// Opening activates numpad and scales it up to 1 over 1 s. Closing shrinks it to 0.1 and
		// lets wait2 deactivate it 0.5 s later.
		if(i == 0) {
			i = 1;
			numpad.SetActive(true);
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1);
		} else {
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1);
			StartCoroutine (wait2 (2));
		}
	}
	public void menuButton (int num)
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac [1];
		audio.Play ();
		
		switch(num)
		{
		case 1://restart
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2://next
			// A 0 in the next level's slot keeps the player here: the text shows for 1 s and no
			// scene loads.
			if(levelData.levelState[level] == 0) {
				text.enabled = true;
				StartCoroutine(wait2(1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
				StartCoroutine (wait (num));
			}
			break;
		case 3://menu
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Plays ac[0] and after 1 s loads a scene for num 1 to 3. num 4 removes the banner 7 s later
	/// unless the menu is open.
	/// </summary>
	IEnumerator wait (int num)
	{
		audio = transform.GetComponent<AudioSource>();
		audio.clip = ac[0];
		audio.Play ();
		yield return new WaitForSeconds (1);
		switch (num)
		{
		case 1://restart
			Application.LoadLevel ("level_" + level);
			break;
		case 2://next
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3://menu
			Application.LoadLevel ("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if(!isSet) Admob.Instance().removeBanner();
			break;
		}
	}
	IEnumerator wait2 (int num)
	{
		if(num == 1) {
			yield return new WaitForSeconds(1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds(0.5f);
			// Checks i again because the player may have reopened the numpad during the 0.5 s; in
			// that case it stays active.
			if(i == 0) numpad.SetActive(false);
		}
	}
}
