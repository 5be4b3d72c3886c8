/*
 * Runs level 37, a code-entry puzzle. The key button toggles a numpad whose L37_keyboard reports
 * State 1 once an accepted code is entered. Update polls that state every frame until it is set,
 * then saves progress, disables the key button and enlarges green, whose tap loads level_38. The
 * flags isSet and isGuoguan gate Update as in L36M, and the menu routes slide the transition cover
 * in and use wait to change scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L37M : MonoBehaviour
{
	private float height, width;
	/// <summary>
	/// i is 1 while the numpad is open and 0 while it is closed; wait2(2) reads it.
	/// </summary>
	private byte level, i;
	public Camera mainCamera;
	public GameObject backGround, transition, green, numpad;
	/// <summary>
	/// Clips used: 0 before scene loads, 1 for clicks, 2 on solve.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];

	private Vector3 wp;
	private Vector2 touchPos;

	public GameObject menuBack, menu, UIbar, set_button;
	public Button key_button;
	public Text text;

	private bool isSet = false, isGuoguan = false;

	void Start (){
		level = 37;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384.0f, height / 640.0f, 1.0f);
		transition.transform.localScale = new Vector3 (width / 350.0f, height / 640.0f, 1.0f);
		iTween.MoveTo (transition, new Vector3 (width / 80.0f, 0.0f, 0.0f), 2.0f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
		menu.transform.position = new Vector3 (- width / 50.0f, 0.0f, 0.0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30.0f, 14.0f);

		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);

		// Removes the startup banner after about 8 seconds unless the menu is open then.
		StartCoroutine (wait(4));
	}
	
	void Update (){
		if (isSet) {
		}
		else if (isGuoguan) {
			if(Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// The tap counts only when the collider OverlapPoint returns at the touch is
				// green's. Disabling it keeps later frames from loading the scene twice.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
					StartCoroutine(wait(2));
				}
			}
		} else {
			// State stays 1 once set, so isGuoguan must be set below or this block would repeat
			// every frame.
			if (numpad.GetComponent<L37_keyboard> ().State == 1) {
				transform.GetComponent<AudioSource> ().clip = ac [2];
				transform.GetComponent<AudioSource> ().Play ();
				// For level 37, index 36 and key Level_37 become solved (2). Indices 37 and 38,
				// with keys Level_38 and Level_39, become unlocked (1) unless already solved.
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
				key_button.interactable = false;
				// Green grows to 1.75 scale and its collider is switched on so the isGuoguan
				// branch can detect the tap.
				iTween.ScaleTo (green, new Vector3 (1.75f, 1.75f, 1.0f), 1.0f);
				green.GetComponent<CircleCollider2D>().enabled = true;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}

		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				// The key button is locked while the menu is open and unlocked again when it
				// closes, unless the level is solved.
				key_button.interactable = false;
				iTween.MoveTo (menu, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
				iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
				admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else {
				isSet = false;
				key_button.interactable = !isGuoguan;
				iTween.MoveTo (menu, new Vector3(- width / 50.0f, 0.0f, 0.0f), 1.0f);
				iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}

	public void setButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if (!isSet) {
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo (menu, new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
			iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
			admob.Admob.Instance().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo (menu, new Vector3 (- width / 50.0f, 0.0f, 0.0f), 1.0f);
			iTween.RotateTo (set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
			admob.Admob.Instance().removeBanner();
		}
	}

	/// <summary>
	/// Toggles the numpad. Opening activates it and scales it to full size; closing shrinks it to
	/// 0.1 and deactivates it half a second later.
	/// </summary>
	public void keyButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if (i == 0) {
			i = 1;
			iTween.ScaleTo (numpad, new Vector3(1.0f, 1.0f, 0.0f), 1.0f);
			numpad.SetActive (true);
		} else {
			i = 0;
			iTween.ScaleTo (numpad, new Vector3(0.1f, 0.1f, 0.0f), 1.0f);
			StartCoroutine (wait2 (2));
		}
	}
	
	public void menuButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch (num) {
			// restart
		case 1:
			iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num)); 
			break;
			// next
		case 2:
			// Next needs the next level's entry, index 37 here, to be non-zero; otherwise text
			// shows for one second.
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				StartCoroutine (wait2 (1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0.0f, 0.0f, 0.0f), 1.0f);
				StartCoroutine (wait (num));
			}
			break;
			// level selection
		case 3:
			iTween.MoveTo (transition, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
			StartCoroutine(wait(num));
			break;
		}
		// The banner is removed whatever num was.
		admob.Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Plays ac[0] and waits a second before loading; case 4 instead waits seven more seconds and
	/// then removes the banner if the menu is closed.
	/// </summary>
	private IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		
		switch (num) {
		case 1:
			Application.LoadLevel("level_" + level);
			break;
		case 2:
			Application.LoadLevel("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}

	private IEnumerator wait2(int num){
		if (num == 1) {
			yield return new WaitForSeconds (1);
			text.enabled = false;
		} else {
			yield return new WaitForSeconds(0.5f);
			// If the key button reopened the numpad during the half second, i is 1 again and the
			// numpad stays active.
			if(i == 0) numpad.SetActive (false);
		}
	}

}
