/*
 * Runs level 33, where numbered buttons 1 to 25 fall into three groups. TetrisKey counts presses
 * and sums key numbers for the group being pressed, and Update turns a full group into blackFlag
 * or whiteFlag. Once both are set, Update saves progress, destroys butts and waits for a tap on
 * green to load level 34. Screen fitting, menu toggling, banner handling and scene loads follow
 * the other levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class L33M : MonoBehaviour {
	private float height; private float width;
	private byte level;
	/// <summary>
	/// flag is the group in progress (0 none, 1 the 103 group, 2 the 130 group), and count and sum
	/// hold its presses and key-number total.
	/// </summary>
	private byte count; private byte blackFlag; private byte whiteFlag; private byte flag;
	private int sum;
	private bool isSet; private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public AudioClip[] ac = new AudioClip[3] ;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject butts; 
	public GameObject menuBack; 
	public GameObject menu;
	public GameObject UIbar; 
	public GameObject set_button; 
	public Text text;
	void Start () {
		level = 33; 
		height = Screen.height; width = Screen.width;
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
				if (green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint (touchPos)) {
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
					StartCoroutine (wait(2));
				}
			}
		} else if (!isSet && blackFlag == 1 && whiteFlag == 1) {
			isGuoguan = true;
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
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
			Destroy(butts);
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}else if (!isSet) {
			// Only count and sum are checked, not which keys gave them. The eight keys of group 1
			// sum to 103 (1+3+9+11+14+18+22+25), and the ten of group 2 sum to 130. Since count
			// only grows, once it passes 8 or 10 without a match, only a reset lets it match
			// again.
			if(flag == 1 && count == 8 && sum == 103){
				blackFlag = 1; count = 0; sum = 0;flag = 0;
			}
			if(flag == 2 && count == 10 && sum == 130){
				whiteFlag = 1; count = 0; sum = 0;flag = 0;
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
		switch (num) {
		case 1:
			iTween.MoveTo (transition, new Vector3 (0f, 0f, 0f), 1f);
			StartCoroutine (wait(num));
			break;
		case 2:
			// levelState[33] stands for level 34; while it is 0 the next button only shows the
			// text for a second.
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
	/// Every call plays the click, and numbers outside 1 to 25 change nothing else. Pressing a key
	/// of the other group partway through, or any of 4, 7, 10, 13, 16, 19 or 23, clears all counts
	/// and both earned flags, so a finished group is lost too.
	/// </summary>
	public void TetrisKey(int num){
		transform.GetComponent<AudioSource> ().clip = ac[1];
		transform.GetComponent<AudioSource> ().Play();
		switch (num) {
		case 1:
		case 3:
		case 9:
		case 11:
		case 14:
		case 18:
		case 22:
		case 25:
			count++; sum += num;
			// After a completed group, flag is back to 0, so the two groups may be finished in
			// either order.
			if(flag == 0){
				flag = 1;
			}else if(flag == 2){
				flag = 0; count = 0; sum = 0; blackFlag = 0; whiteFlag = 0;
			}
			break;
		case 2:
		case 5:
		case 6:
		case 8:
		case 12:
		case 15:
		case 17:
		case 20:
		case 21:
		case 24:
			count++; sum += num;
			if(flag == 0){
				flag = 2;
			}else if(flag == 1){
				flag = 0; count = 0; sum = 0; blackFlag = 0; whiteFlag = 0;
			}
			break;
		case 4:
		case 7:
		case 10:
		case 13:
		case 16:
		case 19:
		case 23:
			blackFlag = 0;whiteFlag = 0;flag = 0;count = 0; sum = 0;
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
			// This is the end of wait(4) from Start, which drops the banner 8 seconds after load
			// unless the menu is open.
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
		}
	}
}
