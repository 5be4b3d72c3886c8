/*
 * Runs level 23, a clock puzzle, with the same screen setup, menu, banner and scene-change flow as
 * L22M but with no interstitial. Holding a finger on a clock face turns that clock's minute hand
 * by 2 degrees and its hour hand by a sixth of a degree each frame. When all three hour-hand
 * scripts report IsTrigger 1 in the same frame, Update saves progress, destroys china and reveals
 * the green exit. Touching the exit loads level_24 through wait(2).
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;	//need to use UI;	
using admob;

public class L23M : MonoBehaviour {
	private float height;
	private float width;
	/// <summary>
	/// Set to 23 in Start; as in L22M, levelState[level] is the next level.
	/// </summary>
	private byte level = 0;
	private bool isSet = false;
	private bool isGuoguan = false;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;	//過關畫面轉換
	public AudioClip[] ac = new AudioClip[3];
	public GameObject green;
	/// <summary>
	/// clock[i] drives minute[i] and hour[i], so hour and minute need at least as many entries as
	/// clock; Update also reads hour[0], hour[1] and hour[2] as L23_clockL, L23_clockN and
	/// L23_clockM.
	/// </summary>
	public GameObject[] clock;	//時鐘基本
	public GameObject[] hour;
	public GameObject[] minute;
	/// <summary>
	/// Destroyed when the level is cleared.
	/// </summary>
	public GameObject china;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	private Vector3 wp;
	private Vector2 touchPos;
	public Text text;
	
	// Use this for initialization
	void Start () {
		level = 23;
		
		height = Screen.height;
		width = Screen.width;
		
		// A 1280-pixel-tall screen gives an orthographic size of 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1);
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200f, height + 200f);
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30f, 14f);

		//initAdmob傳入的id在上架前需修改
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		// After 1 + 7 seconds this removes the banner unless the menu is open.
		StartCoroutine (wait (4));
	}

	// Update is called once per frame
	void Update () {
		
		// While the menu is open, no touch turns a clock.
		if (isSet) {	//按了設定之後不能做任何動作
			
		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// Disabling the exit collider stops repeat touches from starting wait(2) again.
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					StartCoroutine (wait (2));
				}
			}
		} else if ((hour[0].GetComponent<L23_clockL>().IsTrigger == 1) &&
		           (hour[1].GetComponent<L23_clockN>().IsTrigger == 1) &&
		           (hour[2].GetComponent<L23_clockM>().IsTrigger == 1)) {
			// The exit branch is taken from the next frame on, so this block runs only once.
			transform.GetComponent<AudioSource> ().clip = ac[2];
			transform.GetComponent<AudioSource> ().Play ();
			// For level 23 this writes Level_23 = 2 and Level_24 = Level_25 = 1, keeping any level
			// already at 2.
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
			Destroy(china);
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0; 	//讓出口顯示出來
		} else if (Input.touchCount == 1) {
			wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			touchPos = new Vector2 (wp.x, wp.y);
			
			// No lock is used: every clock under the finger turns each frame it is held, so the
			// speed depends on frame rate; at 60 fps a minute hand turns 120 degrees a second.
			for (byte i = 0; i < clock.Length; i++) {
				if (clock [i].GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					minute [i].transform.Rotate (0, 0, -2);
					// A sixth of a degree is 2 / 12, so the hour hand turns at a twelfth of the
					// minute hand's speed, as on a real clock; negative z turns both hands
					// clockwise as seen by the default 2D camera.
					hour [i].transform.Rotate (0, 0, -0.16666666666667f);
				}
			}
		}
		
		
		// The Escape key toggles the menu like setButton, without the click sound.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
				Admob.Instance().removeBanner();
			}
		}
	}
	//設定按鈕
	public void setButton() {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
			Admob.Instance().removeBanner();
		}
	}
	//MENU按鈕 1-重玩 2-下一關 3-關卡選擇
	public void menuButton(int num) {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		if (num == 1) {
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine(wait(num));
		} else if (num == 2) {
			// While the next level's state is 0, the text shows for half a second and no scene
			// loads.
			if (levelData.levelState [level] == 0) {	//下一關鎖住就顯示
				text.enabled = true;
				StartCoroutine(wait2());
			} else {
				iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
				StartCoroutine(wait(num));
			}
		} else if (num == 3) {
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine(wait(num));
		}
		// The banner is removed whichever button was pressed.
		Admob.Instance().removeBanner();
	}
	
	IEnumerator wait(int num) {		//過關or選單按鈕的等候時間
		// The transition sound also plays for num 4 at startup.
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
		if (num == 1) {
			Application.LoadLevel ("level_" + level);
		} else if (num == 2) {
			Application.LoadLevel ("level_" + (level + 1));
		} else if (num == 3) {
			Application.LoadLevel ("menu");
		} else if (num == 4) {
			// Only num 4 waits longer; in total the banner stays for 8 seconds after Start.
			yield return new WaitForSeconds (7);
			if (!isSet) Admob.Instance().removeBanner();
		}
	}
	IEnumerator wait2() {	//lock顯示
		yield return new WaitForSeconds(0.5f);
		text.enabled = false;
	}
}
