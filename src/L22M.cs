/*
 * Runs level 22, a drag puzzle. Start fits the camera, background, transition and menu to the
 * screen and sets up ads. Each frame, Update lets one finger drag one of the cz pieces. When all
 * six piece scripts report IsTrigger 1 in the same frame, Update plays the clear sound, saves
 * progress to levelData.levelState and PlayerPrefs, and reveals the green exit. Touching the exit
 * shows an interstitial if one is ready and loads the next scene through wait(2). While isSet is
 * true all play input is ignored; setButton, Escape and menuButton drive the menu, the banner and
 * scene changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;	//need to use UI;	
using admob;


public class L22M : MonoBehaviour {
	/// <summary>
	/// Screen size in pixels, read once in Start; width is reused to park the menu off-screen when
	/// it closes.
	/// </summary>
	private float height;
	private float width;
	/// <summary>
	/// Index into cz of the piece being dragged; it only means something while isLock is true.
	/// </summary>
	private byte flag = 0;	//方塊動作所用的旗標號碼
	/// <summary>
	/// Set to 22 in Start and used as a 1-based level number, so levelState[level - 1] is this
	/// level and levelState[level] is the next one.
	/// </summary>
	private byte level = 0;
	private bool isSet = false;
	/// <summary>
	/// Set once every piece sits on its base; after that Update only watches for a touch on green.
	/// </summary>
	private bool isGuoguan = false;
	/// <summary>
	/// True while a piece is held, so a finger that slides over another piece keeps dragging the
	/// first one.
	/// </summary>
	private bool isLock = false;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;	//過關畫面轉換
	/// <summary>
	/// Index 0 is played by wait, 1 by the button handlers and 2 on clearing the level.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];
	public GameObject green;
	/// <summary>
	/// Update reads entries 0 to 5 as L22chicken, L22pig, L22mouse, L22horse, L22tiger and
	/// L22dragon in that order, so the array needs at least six entries; the drag loop covers the
	/// whole array.
	/// </summary>
	public GameObject[] cz;	//十二生肖
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	private Vector3 wp;
	private Vector2 touchPos;
	public Text text;
	/// <summary>
	/// Cached in Start and used in Update when the exit is touched.
	/// </summary>
	private Admob ad;


	// Use this for initialization
	void Start () {
		level = 22;

		height = Screen.height;
		width = Screen.width;

		// Orthographic size is half the view height in world units, so a 1280-pixel-tall screen
		// gives 6.4.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1);
		// Slides the transition cover off to x = width / 80 over 2 seconds to reveal the level;
		// leaving the level moves it back to 0.
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200f, height + 200f);
		// The menu is parked off-screen at -width / 50, and setButton moves it between 0 and this
		// same x.
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30f, 14f);

		//initAdmob傳入的id在上架前需修改
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		// wait(4) loads no scene: after 1 + 7 seconds it removes the banner unless the menu is
		// open.
		StartCoroutine (wait (4));

		ad = Admob.Instance();
		// Requests the interstitial early so it may be ready by the time the exit is touched; if
		// it is not ready then, no ad is shown.
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (isSet) {	//按了設定之後不能做任何動作

		} else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// OverlapPoint returns the collider at the point, so equality means the touch is
				// on the exit; disabling it stops later touches from starting another transition.
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					if(ad.isInterstitialReady()) {
						ad.showInterstitial();
					}
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					// wait(2) loads level_23 after one second.
					StartCoroutine (wait (2));
				}
			}
		} else if ((cz[0].GetComponent<L22chicken>().IsTrigger == 1) &&
				   (cz[1].GetComponent<L22pig>().IsTrigger == 1) &&
				   (cz[2].GetComponent<L22mouse>().IsTrigger == 1) &&
				   (cz[3].GetComponent<L22horse>().IsTrigger == 1) &&
				   (cz[4].GetComponent<L22tiger>().IsTrigger == 1) &&
				   (cz[5].GetComponent<L22dragon>().IsTrigger == 1)) {
			// The exit branch is taken from the next frame on, so this block and its sound run
			// only once.
			transform.GetComponent<AudioSource> ().clip = ac[2];
			transform.GetComponent<AudioSource> ().Play ();
			// Marks this level 2 and the next two levels 1 unless they are already 2; for level 22
			// this writes Level_22 = 2 and Level_23 = Level_24 = 1, with keys one higher than the
			// array index.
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
			green.GetComponent<SpriteRenderer> ().sortingOrder = 0; 	//讓出口顯示出來
		} else if (Input.touchCount == 1) {
			wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			touchPos = new Vector2 (wp.x, wp.y);

			if (!isLock) {
				// The first piece whose collider is under the finger is grabbed; the release check
				// below runs on the grab frame too, so a one-frame tap lets go of it.
				for (byte i = 0; i < cz.Length; i++) {
					// Only the single collider that OverlapPoint returns can match, so where
					// pieces overlap just that one is grabbed.
					if (cz [i].GetComponent<BoxCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
						flag = i;	//紀錄方塊種類，存於旗標
						isLock = true;	//鍵鎖上
						break;
					}
				}
			}

			if (isLock) {
				// The held piece jumps to the finger at z = 0 every frame it is held.
				cz [flag].transform.position = new Vector3 (touchPos.x, touchPos.y, 0);
			}

			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				isLock = false;	//移開時解鎖
			}
		}


		// The Escape key toggles the menu the same way setButton does, without the click sound,
		// and is checked every frame whatever state the level is in.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				// The banner is shown while the menu is open and removed when it closes.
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
		// For 1, 3 and an unlocked 2, the transition slides over the level in 1 second while
		// wait(num) loads the scene after 1 second.
		if (num == 1) {
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine(wait(num));
		} else if (num == 2) {
			// levelState[level] is the next level; while it is 0, the text shows for 0.5 seconds
			// through wait2 and no scene loads.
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
		// Runs for every num, including when the locked message is shown.
		Admob.Instance().removeBanner();
	}
		
	IEnumerator wait(int num) {		//過關or選單按鈕的等候時間
		// The transition sound plays for every num, including 4 at startup.
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
		if (num == 1) {
			// Scene names are "level_" plus the level number, so 1 reloads level_22 and 2 loads
			// level_23.
			Application.LoadLevel ("level_" + level);
		} else if (num == 2) {
			Application.LoadLevel ("level_" + (level + 1));
		} else if (num == 3) {
			Application.LoadLevel ("menu");
		} else if (num == 4) {
			yield return new WaitForSeconds (7);
			if (!isSet) Admob.Instance().removeBanner();
		}
	}
	IEnumerator wait2() {	//lock顯示
		yield return new WaitForSeconds(0.5f);
		// Hides the text that menuButton showed for a locked next level.
		text.enabled = false;
	}
}
