/*
 * Runs a star-dragging level with the same screen fitting and banner setup as the other level
 * scripts, and also preloads an interstitial ad. Each frame it checks the L60_1 to L60_7
 * components on beidou[0] to beidou[6]. When all report 1, it saves progress, tweens each star to
 * its beidouBase position and reveals power a second later. A tap on green then shows the
 * interstitial if it is ready and loads the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L60M : MonoBehaviour {
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject[] beidou;
	public GameObject[] beidouBase;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];

	float height, width;
	byte level;
	byte flag;
	bool isSet, isGuoguan, isLock;
	Vector3 wp;
	Vector2 touchPos;
	/// <summary>
	/// Cached Admob instance used to load and show the interstitial.
	/// </summary>
	Admob ad;

	void Start () {
		level = 60;
		
		height = Screen.height;
		width = Screen.width;
		
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width / 350, height / 640, 1);
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2f);
		menuBack.GetComponent <RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width / 50, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);
		
		Admob.Instance ().initAdmob ("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID","ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
		Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));

		ad = Admob.Instance ();
		// Loading starts here so the ad may be ready when green is tapped; if it is not, showing
		// is skipped.
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}

	void Update () {
		if (!isSet && isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					// The scene transition goes ahead whether or not the ad is shown.
					if(ad.isInterstitialReady()){
						ad.showInterstitial ();
					}
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(2));
				}
			}
		} else if (!isSet) {
			// Component types are fixed per index, so beidou[k] must carry L60_(k+1).
			if (beidou [0].GetComponent<L60_1> ().State == 1 && beidou [1].GetComponent<L60_2> ().State == 1 && beidou [2].GetComponent<L60_3> ().State == 1
			     && beidou [3].GetComponent<L60_4> ().State == 1 && beidou [4].GetComponent<L60_5> ().State == 1 && beidou [5].GetComponent<L60_6> ().State == 1
			     && beidou [6].GetComponent<L60_7> ().State == 1) {
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();

				// As in the other levels: for level 60, entries 59, 60 and 61 map to keys
				// Level_60, Level_61 and Level_62.
				if (levelData.levelState [level - 1] != 2) {
					levelData.levelState [level - 1] = 2;
					PlayerPrefs.SetInt ("Level_" + level, 2);
				}
				
				if (levelData.levelState [level + 0] != 2) {
					levelData.levelState [level] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
				}
				
				if (levelData.levelState [level + 1] != 2) {
					levelData.levelState [level + 1] = 1;
					PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
				}

				// Setting this sends later frames to the green-tap branch, so the completion block
				// and the snap tween run once.
				isGuoguan = true;
				// beidouBase needs at least as many entries as beidou.
				for (byte i = 0; i < beidou.Length; i++) {
					iTween.MoveTo (beidou[i], beidouBase[i].transform.position, 1f);
				}
				// wait2(2) reveals power and lowers green's sorting order after the 1 s tween.
				StartCoroutine (wait2 (2));
			} else {
				if (Input.touchCount == 1) {
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2 (wp.x, wp.y);

					// A drag grabs the first star under the finger; the star then follows the touch
					// until it ends, on the grab frame too.
					if (!isLock) {
						for (byte i = 0; i < beidou.Length; i++) {
							if (beidou [i].GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
								// flag holds the grabbed star's index for as long as isLock stays
								// set.
								flag = i;
								isLock = true;
								break;
							}
						}
					}
				
					if (isLock) {
						beidou [flag].transform.position = new Vector3 (touchPos.x, touchPos.y, 0);
					}
				
					// Only the Ended phase releases the lock; a touch in any other phase keeps the
					// same star grabbed.
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						isLock = false;
					}
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
				Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				
				iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1f);
				iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
				Admob.Instance ().removeBanner ();
			}
		}
	}
	
	public void setButton () {
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		
		if (!isSet) {
			isSet = true;
			
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1f);
			Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			
			iTween.MoveTo (menu, new Vector3 (-width / 50, 0, 0), 1f);
			iTween.RotateTo (set_button, new Vector3 (0, 0, -90), 1f);
			Admob.Instance ().removeBanner ();
		}
	}
	
	public void menuButton (int num) {
		transform.GetComponent<AudioSource>().clip = ac [1];
		transform.GetComponent<AudioSource>().Play ();
		switch (num) {
			case 1:
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (num));
				break;
			case 2:
				// levelState[level] is the next level's entry; while it is 0, text shows for 1 s
				// through wait2(1) instead of a load.
				if (levelData.levelState [level] == 0) {
					text.enabled = true;
					StartCoroutine (wait2 (1));
				} else {
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					StartCoroutine (wait (num));
				}
				break;
			case 3:
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (num));
				break;
		}
		Admob.Instance ().removeBanner ();
	}
	
	/// <summary>
	/// Plays ac[0], waits 1 s, then loads the chosen scene; num 4 instead removes the start banner
	/// 7 s later unless the menu is open.
	/// </summary>
	IEnumerator wait (int num) {
		transform.GetComponent<AudioSource>().clip = ac [0];
		transform.GetComponent<AudioSource>().Play ();
		
		yield return new WaitForSeconds(1f);
		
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
				yield return new WaitForSeconds(7f);
				if (!isSet) Admob.Instance ().removeBanner ();
				break;
		}
	}
	
	/// <summary>
	/// Both cases wait 1 s first: 1 hides the locked message, and 2 reveals power once the stars
	/// have had time to reach their bases.
	/// </summary>
	IEnumerator wait2 (int num) {
		yield return new WaitForSeconds(1f);
		switch (num) {
			case 1:
				text.enabled = false;
				break;
			case 2:
				power.SetActive (true);
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
				break;
		}
	}
}
