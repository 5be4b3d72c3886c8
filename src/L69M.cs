/*
 * Runs level 69: lig spins while the scan object reports which of four targets it overlaps, and a
 * target can only be tapped while it is reported. Start fits the scene to the screen, uncovers it
 * and shows a banner. Update picks one mode per frame: menu open, level cleared (waiting for a tap
 * on green), or play, where the win check comes before tap handling. Clearing records progress,
 * and every scene load goes through wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L69M : MonoBehaviour {
	
	private float height;
	private  float width;
	/// <summary>
	/// Fixed at 69 in Start. It is the 1-based level in scene and PlayerPrefs names, and minus one
	/// it is the levelState index.
	/// </summary>
	private  byte level;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject lig;
	public GameObject scan;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];
	/// <summary>
	/// The four targets; a target counts as found once its collider is disabled, and finding all
	/// four wins the level.
	/// </summary>
	public GameObject[] bs = new GameObject[4];

	// Use this for initialization
	void Start () {
		level = 69;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1f);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1f);
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width+200f, height+200f);
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width-30f, 14f);
		admob.Admob.Instance ().initAdmob ("ADMOB_BANNER_UNIT_ID", "ADMOB_INTERSTITIAL_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// Drops the banner after about eight seconds unless the menu is open.
		StartCoroutine (wait (4));
	}
	
	// Update is called once per frame
	void Update () {
		if (isSet) {
		}
		else if (isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					// Disabling green's collider keeps the rest of the touch from starting a
					// second load.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					StartCoroutine (wait (2));
				}
			}
		}
		else {
			// Turns 120 degrees per second, independent of frame rate; it stops while the menu is
			// open or the level is cleared.
			lig.transform.Rotate (0, 0, Time.deltaTime * 120.0f);
			// Checked before touch handling, so on the frame the last target is found it is only
			// disabled, and the win follows on the next frame.
			if (!bs[0].GetComponent<CircleCollider2D>().enabled && !bs[1].GetComponent<CircleCollider2D>().enabled && !bs[2].GetComponent<CircleCollider2D>().enabled && !bs[3].GetComponent<CircleCollider2D>().enabled) {
				GetComponent<AudioSource>().clip = ac[2];
				GetComponent<AudioSource>().Play();
				// For level 69, levelState[68] becomes 2 under Level_69, and indexes 69 and 70
				// become 1 unless they are already 2.
				if(levelData.levelState[level-1] != 2){
					levelData.levelState[level-1] = 2;
					PlayerPrefs.SetInt("Level_"+level,2);
				}
				if(levelData.levelState[level] != 2){
					levelData.levelState[level] = 1;
					PlayerPrefs.SetInt("Level_"+(level+1),1);
				}
				if(levelData.levelState[level+1] != 2){
					levelData.levelState[level+1] = 1;
					PlayerPrefs.SetInt("Level_"+(level+2),1);
				}
				isGuoguan = true;
				power.SetActive(true);
				green.GetComponent<CircleCollider2D>().enabled = true;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
			else if (scan.GetComponent<L69_l>().State != 0 && Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				switch(scan.GetComponent<L69_l>().State) {
				// Only the target matching State can be taken; taps on the others do nothing.
				case 1:
					if(bs[0].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
						bs[0].GetComponent<CircleCollider2D>().enabled = false;
						bs[0].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
					}
					break;
				case 2:
					if(bs[1].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
						bs[1].GetComponent<CircleCollider2D>().enabled = false;
						bs[1].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
					}
					break;
				case 3:
					if(bs[2].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
						bs[2].GetComponent<CircleCollider2D>().enabled = false;
						bs[2].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
					}
					break;
				case 4:
					if(bs[3].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
						bs[3].GetComponent<CircleCollider2D>().enabled = false;
						bs[3].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
					}
					break;
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
				admob.Admob.Instance ().removeBanner();
			}
		}
	}
	
	public void setButton() {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
			admob.Admob.Instance ().removeBanner();
		}
	}
	
	/// <summary>
	/// 1 replays this level, 2 goes to level_70 and 3 to the menu. The banner goes away on every
	/// call, even when 2 is refused for a closed next level.
	/// </summary>
	public void menuButton(int num) {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch(num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		case 2:
			if(levelData.levelState[level] == 0){
				text.enabled= true;
				StartCoroutine(wait2(1));
				break;
			}
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait (num));
			break;
		}
		admob.Admob.Instance ().removeBanner();
	}
	
	/// <summary>
	/// Plays the transition sound and waits one second for the cover to close before loading. Case
	/// 4 instead waits seven more seconds and keeps the banner while the menu shows it.
	/// </summary>
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			Application.LoadLevel("level_" + level);
			break;
		case 2:
			Application.LoadLevel("level_" + (level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance ().removeBanner();
			break;
		}
	}

	/// <summary>
	/// Hides the locked-level text one second after menuButton shows it; other values end at once.
	/// </summary>
	IEnumerator wait2(int num) {
		switch (num) {
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled = false;
			break;
		}
	}
}
