/*
 * Runs a colour-matching level: nine buttons each get a random number from 1 to 5, and each press
 * cycles a button's colour through five states. After every press, clolorButton checks all ordered
 * pairs of buttons. When buttons with equal numbers share a colour and buttons with different
 * numbers have different colours, the level is recorded as cleared, the buttons are destroyed and
 * the power object appears. A touch on the green collider then loads the next scene through wait,
 * and the settings menu toggled by setButton or Escape freezes that touch handling while open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L99M:MonoBehaviour {

	private float height;
	private float width;

	private byte level;
	/// <summary>
	/// Scratch value used only by shuffle.
	/// </summary>
	private byte number;

	private bool isSet;
	private bool isGuoguan;

	private Vector3 wp;
	private Vector2 touchPos;

	/// <summary>
	/// Colour state of each button, 1 to 5, at the same index as buttons.
	/// </summary>
	private byte[] states=new byte[9];

	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3];
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;

	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;

	public Button[] buttons= new Button[9];
	public Text text;

	void Start(){
		level = 99;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height*0.005f;
		backGround.transform.localScale = new Vector3 (width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80, 0, 0), 2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		shuffle ();
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_UNIT_ID",
			"ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	void shuffle(){
		for (byte i = 0; i < 9; i++) {
			// With int bounds, Random.Range excludes the maximum, so each number is 1 to 5.
			number=(byte)Random.Range(1,6);
			buttons [i].GetComponentInChildren <Text> ().text = number.ToString();
			// State 1 is stored without setting the Image colour, so the first press moves a
			// button to state 2, red.
			states [i] = 1;
		}
	}

	void Update () {
	
		// While the menu is open the green touch is ignored; the Escape handling below still runs.
		if (isSet) {
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent <CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent <CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		}
		// Escape does the same as setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}

	public void setButton(){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	public void menuButton(int num){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine (wait (num));
			break;
		case 2:
			// The next level loads only when its state, at zero-based index level, is not 0;
			// otherwise the text shows for a second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 (1));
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
		admob.Admob.Instance ().removeBanner ();
	}

	public	void clolorButton(int num){
		transform.GetComponent <AudioSource> ().clip = ac [1];
		transform.GetComponent <AudioSource> ().Play ();
		// Cycles 1 to 5 and wraps: a button at 5 becomes 6, which is reset to 1, white.
		states [num] += 1;
		if (states [num] > 5) {
			states [num] = 1;
		}
		// The Color32 values give white, red, green, blue and yellow, all with the same alpha of
		// 200.
		switch (states [num]) {
		case 1:
			buttons [num].GetComponent <Image> ().color = new Color32 (255, 255, 255, 200);
			break;
		case 2:
			buttons [num].GetComponent <Image> ().color = new Color32 (255, 0, 0, 200);
			break;
		case 3:
			buttons [num].GetComponent <Image> ().color = new Color32 (0, 255, 0, 200);
			break;
		case 4:
			buttons [num].GetComponent <Image> ().color = new Color32 (0, 0, 255, 200);
			break;
		case 5:
			buttons [num].GetComponent <Image> ().color = new Color32 (255, 255, 0, 200);
			break;
		}
		// Any pair that breaks the rule returns at once, so the code below runs only when every
		// pair passes. For example, two buttons showing 3 must both be blue, and then no button
		// with another number may be blue. A pair where i equals j always passes, because a button
		// matches itself.
		for (byte i = 0; i < 9; i++) {
			for (byte j = 0; j < 9; j++) {
				if (buttons [i].GetComponentInChildren <Text> ().text == buttons [j].GetComponentInChildren <Text> ().text) {
					if (buttons [i].GetComponent <Image> ().color == buttons [j].GetComponent <Image> ().color) {
						continue;
					} else {
						return;	
					}
				} else {
					if (buttons [i].GetComponentInChildren <Text> ().text != buttons [j].GetComponentInChildren <Text> ().text) {
						if (buttons [i].GetComponent <Image> ().color != buttons [j].GetComponent <Image> ().color) {
							continue;
						} else {
							return;	
						}
					}
				}
			}
		}
		transform.GetComponent <AudioSource> ().clip = ac [2];
		transform.GetComponent <AudioSource> ().Play ();
		// For level 99 this touches indexes 98, 99 and 100, the last of levelData's 101 entries,
		// and keys up to Level_101.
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
		isGuoguan = true;
		// Destroying the buttons stops further clolorButton calls, so the win block cannot run
		// twice.
		for (byte i = 0; i < 9; i++) {
			Destroy (buttons [i].gameObject);
		}
		power.SetActive (true);
	}

	/// <summary>
	/// Plays the transition sound and waits a second, then acts on num: 1 reloads, 2 loads the next
	/// level, 3 loads the menu, 4 waits seven more seconds and drops the banner unless the menu is
	/// open.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent <AudioSource> ().clip = ac [0];
		transform.GetComponent <AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel ("menu");
			break;
		case 4:
			yield return new WaitForSeconds (7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	/// <summary>
	/// Only case 1 does anything: it hides the locked-level text after a second.
	/// </summary>
	IEnumerator wait2(int num){
		switch (num) {
		case 1:
			yield return new WaitForSeconds (1);
			text.enabled = false;
			break;
		}
	}
}
