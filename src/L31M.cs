/*
 * Runs level 31, a piano puzzle. Start fits the camera, background and menu to the screen, slides
 * the transition cover away and shows a banner. pianoKey, called by the key buttons, counts a
 * nine-note order, and once flag reaches 9 Update marks the level cleared and wait2(2) saves
 * progress. A tap on green then slides the cover back and wait(2) loads level 32. isSet, toggled
 * by setButton or Escape, pauses touch handling while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class L31M : MonoBehaviour {
	private float height; private float width;
	private byte level;
	/// <summary>
	/// clickNum is the position of the current press in the sequence, and flag counts correct
	/// presses in a row; any wrong key zeroes both.
	/// </summary>
	private byte clickNum; private byte flag;
	private bool isSet; private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3] ;
	public AudioClip[] pianoAc = new AudioClip[20];
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	void Start () {
		level = 31;
		height = Screen.height; width = Screen.width;
		// This is half the screen height in world units at 100 pixels per unit, so a
		// 640-pixel-tall screen gives size 3.2.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1f);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1f);
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0f, 0f), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200f , height + 200f);
		menu.transform.position = new Vector3 (-width / 50f, 0f, 0f);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30f, 14f);
		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID",
		                                   "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait(4));
	}
	
	void Update () {
		if (!isSet && isGuoguan) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// The check passes only when the collider under the finger is green's own, and
				// disabling it right after means the cover move and scene load start only once.
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					StartCoroutine (wait(2));
				}
			}
		} else if (!isSet) {
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x,wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					transform.GetComponent<AudioSource> ().clip = pianoAc [0];
					transform.GetComponent<AudioSource> ().Play();
				}
			}
			// The same frame sets isGuoguan, so from the next frame Update takes the first branch
			// and wait2(2) is started only once.
			if (flag == 9) {
				isGuoguan = true;
				StartCoroutine(wait2(2));
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
				iTween.RotateTo(set_button, new Vector3(0f,0f,90f),1f);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
				iTween.RotateTo(set_button, new Vector3(0f,0f,-90f),1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	public void setButton()
	{
		transform.GetComponent<AudioSource> ().clip = ac[1];
		transform.GetComponent<AudioSource> ().Play();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
			iTween.RotateTo(set_button, new Vector3(0f,0f,90f),1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
			iTween.RotateTo(set_button, new Vector3(0f,0f,-90f),1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	public void menuButton(int num)
	{
		transform.GetComponent<AudioSource> ().clip = ac[1];
		transform.GetComponent<AudioSource> ().Play();
		// 1 reloads this level, 2 goes to level 32 and 3 goes to the menu scene, each one second
		// later behind the slid-in cover; the banner is removed for any num.
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait(num));
			break;
		case 2:
			// levelState is zero-based, so index 31 is level 32; while it is 0 the button only
			// shows the text for one second.
			if(levelData.levelState[level] == 0)
			{
				text.enabled = true;
				StartCoroutine(wait2(1));
			}else{
				iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
				StartCoroutine (wait(num));
			}
			break;
		case 3:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait(num));
			break;
		}
		admob.Admob.Instance ().removeBanner ();
	}
	/// <summary>
	/// The accepted order by key number is 8, 6, 8, 6, 8, 6, 14, 2, 5, since each key counts only
	/// at its own positions, such as key 6 at the 2nd, 4th and 6th press. A wrong key still plays
	/// its note but resets, and that press is not counted as a new first note, so the player must
	/// restart with key 8. Numbers not listed, such as 0, do nothing.
	/// </summary>
	public void pianoKey(int num)
	{
		switch (num) {
		case 1:
		case 3:
		case 4:
		case 7:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
			transform.GetComponent<AudioSource> ().clip = pianoAc[num];
			transform.GetComponent<AudioSource> ().Play();
			flag = 0; clickNum = 0;
			break;
		case 2:
			transform.GetComponent<AudioSource> ().clip = pianoAc[num];
			transform.GetComponent<AudioSource> ().Play();
			clickNum++;
			if(clickNum == 8)
				flag++;
			else{flag = 0;clickNum = 0;}
			break;
		case 5:
			transform.GetComponent<AudioSource> ().clip = pianoAc[num];
			transform.GetComponent<AudioSource> ().Play();
			clickNum++;
			if(clickNum == 9)
				flag++;
			else{flag = 0;clickNum = 0;}
			break;
		case 6:
			transform.GetComponent<AudioSource> ().clip = pianoAc[num];
			transform.GetComponent<AudioSource> ().Play();
			clickNum++;
			if(clickNum == 2 || clickNum == 4 || clickNum == 6)
				flag++;
			else{flag = 0;clickNum = 0;}
			break;
		case 8:
			transform.GetComponent<AudioSource> ().clip = pianoAc [num];
			transform.GetComponent<AudioSource> ().Play ();
			clickNum++;
			if(clickNum == 1 || clickNum == 3 || clickNum == 5)
				flag++;
			else{flag = 0;clickNum = 0;}
			break;
		case 14:
			transform.GetComponent<AudioSource> ().clip = pianoAc [num];
			transform.GetComponent<AudioSource> ().Play ();
			clickNum++;
			if(clickNum == 7)
				flag++;
			else {flag = 0; clickNum = 0;}
			break;
		}
	}
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource> ().clip = ac[0];
		transform.GetComponent<AudioSource> ().Play();
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			Application.LoadLevel ("level_" + level);
			break;
		case 2:
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7f);
			if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		case 2:
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			// Progress is written both to levelData.levelState (zero-based) and to PlayerPrefs
			// keys Level_N (one-based). For level 31, index 30 and Level_31 become 2, and indexes
			// 31 and 32 (Level_32, Level_33) become 1 unless they are already 2.
			if(levelData.levelState[level - 1] != 2){
				levelData.levelState[level - 1] = 2;
				PlayerPrefs.SetInt("Level_" + level,2);
			}
			if(levelData.levelState[level] != 2){
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 1),1);
			}
			if(levelData.levelState[level + 1] != 2){
				levelData.levelState[level + 1] = 1;
				PlayerPrefs.SetInt("Level_" + (level + 2),1);
			}
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			break;
		}
	}
}
