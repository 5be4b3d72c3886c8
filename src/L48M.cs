/*
 * Runs a memory card level. Start fits the camera, background and menu to the screen, then pairs
 * and shuffles 24 cards and starts the banner and interstitial ads. Card taps go through
 * clipButton, which fills the shared count and compare fields. Update reads those fields each
 * frame to score a match, or starts wait2 to hide a mismatch. Twelve matches save the level as
 * won, and a later tap on green loads the next scene through wait. The settings button and the
 * Escape key toggle isSet, which pauses all play logic in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L48M : MonoBehaviour
{
	private AudioSource audio;
	private float height;
	private float width;
	private Vector3 wp;//touch point in world space
	private Vector2 touchPos;//touch in 2D
	private Admob ad;
	private Sprite sprite;

	//UI
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject butts;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;

	//logic
	private byte level;
	private bool isSet = false;
	private bool isGuoguan = false;

	//bomb
	private byte right = 0;
	private int count = 0;
	private byte temp;
	/// <summary>
	/// Slots 0 and 1 hold the card values of the first and second flip of a turn; slots 2 and 3
	/// hold the indexes of those cards in clips.
	/// </summary>
	private byte[] compare = new byte[4];
	/// <summary>
	/// Card values in step with clips: cards[n] is the value of clips[n], so the two are always
	/// swapped together.
	/// </summary>
	private byte[] cards = new byte[24];

	//sound
	public AudioClip[] ac = new AudioClip[3];
	public GameObject[] clips = new GameObject[24];

	void Start ()
	{
		level = 48;
		height = Screen.height;
		width = Screen.width;
		
		//main component
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1);
		// The transition panel slides off to x = width/80 over 2 s to reveal the level, e.g. x = 6
		// on a 480 px wide screen. menuButton and the green tap slide it back to 0 before a scene
		// loads.
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);
		
		//menu back
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);//whole screen
		//menu x
		menu.transform.position = new Vector3 (-width/50, 0, 0);//when startup
		//UIbar size
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);//14 is the height
		
		//random cards
		for(byte i = 0; i < cards.Length / 2; i++) {
			// Fills the deck with values 1 to 12, each twice, giving 1,1,2,2,...,12,12.
			cards [i * 2] = (byte)(i+1);
			cards [i * 2 + 1] = (byte)(i+1);
		}
		for(byte i = 0; i < cards.Length; i++) {
			// Each of the 24 passes swaps a random slot with slot 0. The Image sprite moves with
			// the value, so the face a player sees matches the value compared in Update.
			int num = Random.Range (0, cards.Length);
			sprite = clips[num].transform.Find("Image").GetComponent<Image>().sprite;
			clips[num].transform.Find("Image").GetComponent<Image>().sprite = clips[0].transform.Find("Image").GetComponent<Image>().sprite;
			clips[0].transform.Find("Image").GetComponent<Image>().sprite = sprite;
			temp = cards [num];
			cards [num] = cards [0];
			cards [0] = temp;
		}
		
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
					// Disabling the collider stops later frames of the same touch from matching
					// again and starting a second transition and scene load.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					
					if(ad.isInterstitialReady()) {
						ad.showInterstitial();
					}
					
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		} else {
			// right reaches 12 once all 12 pairs are found. isGuoguan is set first, so this win
			// block runs on one frame only.
			if(right == 12) {
				isGuoguan = true;
				audio = transform.GetComponent<AudioSource> ();
				audio.clip = ac [2];
				audio.Play ();
				// levelState counts from 0, so level 48 is slot 47 and is saved as Level_48 = 2.
				// Slots 48 and 49 (Level_49, Level_50) become 1 unless they are already 2.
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
				Destroy (butts);
				power.SetActive (true);
				green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
			} else {
				// count stays at 2 until the pair is resolved, and clipButton ignores taps while
				// it is 2 or more. A mismatch flips both cards back after 0.3 s.
				if(count == 2) {
					if(compare[0] == compare[1]) {
						clips [compare [2]].transform.Find("Image").GetComponent<Image> ().enabled = true;
						clips [compare [3]].transform.Find("Image").GetComponent<Image> ().enabled = true;
						right++;
						count = 0;
					} else {
						// count 3 keeps this branch and clipButton shut until wait2 turns the
						// pair back and resets it, so one wait2 runs for each mismatch.
						count = 3;
						StartCoroutine (wait2 (2));
					}
				}
			}
		}
		
		if(Input.GetKeyDown (KeyCode.Escape)) {
			if(!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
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
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// num 1 restarts, 2 goes to the next level and 3 returns to the menu. Each slides the
	/// transition in and lets wait load the scene. If the next level's slot is 0, it does not load;
	/// text shows for 1 s instead.
	/// </summary>
	public void menuButton (int num)
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac [1];
		audio.Play ();
		
		switch (num)
		{
		case 1://restart
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2://next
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
	public void clipButton(int num)
	{
		if(count < 2) {
			audio = transform.GetComponent<AudioSource>();
			audio.clip = ac[1];
			audio.Play ();
			
			// num comes from the button and counts from 1. A card whose face is already shown is
			// ignored, so one card cannot pair with itself. The first flip (count 1) writes
			// compare[0] and compare[2]; the second (count 2) writes compare[1] and compare[3].
			if(!clips[num-1].transform.Find("Image").GetComponent<Image>().enabled){
				count++;
				clips[num-1].transform.Find("Image").GetComponent<Image>().enabled=true;
				compare[count - 1] = cards[num-1];
				compare[count + 1] = (byte)(num - 1);
			}
		}
	}
	private bool check()
	{
		for(byte i = 0; i < clips.Length; i++) {
			if(!clips[i].transform.Find("Image").GetComponent<Image>().enabled) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Plays ac[0] and waits 1 s, then loads level_48, level_49 or menu for num 1 to 3. num 4,
	/// started from Start, removes the banner after 7 more seconds unless the menu is open.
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
	/// <summary>
	/// num 1 hides the locked-level text after 1 s. num 2 hides the pair at compare[2] and
	/// compare[3]; those slots hold through the delay because clipButton writes compare only while
	/// count is below 2.
	/// </summary>
	IEnumerator wait2 (int num)
	{
		switch (num)
		{
		case 1:
			yield return new WaitForSeconds (1);
			text.enabled = false;
			break;
		case 2:
			yield return new WaitForSeconds (0.3f);
			clips [compare [2]].transform.Find("Image").GetComponent<Image> ().enabled = false;
			clips [compare [3]].transform.Find("Image").GetComponent<Image> ().enabled = false;
			count = 0;
			break;
		}
	}
}
