/*
 * Runs level 7, where a power object sweeps left and right and a touch drops a ball under physics.
 * When L7_ball reports State 1 after hitting the object named green, Update plays the win clip,
 * saves progress and enables green's collider. A later touch on green loads the next scene through
 * wait. A ball that falls past the bottom edge is returned to its start and frozen. isSet skips
 * all gameplay while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L7M : MonoBehaviour {

	private float height;
	private float width;
	private bool isSet;
	private bool isGuoguan;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject ball;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	public AudioClip[] ac = new AudioClip[3];
	private byte level;
	/// <summary>
	/// Sweep direction of power: 0 moves it left, 1 moves it right.
	/// </summary>
	private byte flag;
	private Vector3 wp;
	private Vector2 touchPos;

	void Start () {
		level = 7;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale=new Vector3(width/384,height/640,1);
		transition.transform.localScale = new Vector3(width/350,height/640,1);
		iTween.MoveTo(transition,new Vector3(width/80,0,0),2);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		menu.transform.position = new Vector3 (-width/50, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta=new Vector2(width - 30, 14);

		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	void Update () {
		// The branches are exclusive, so the sweep, ball and win checks run only while the menu is
		// closed and the level is unsolved.
		if(isSet){
		}else if(isGuoguan){
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
					green.GetComponent<CircleCollider2D> ().enabled=false;
					iTween.MoveTo(transition,new Vector3(0,0,0),1);
					StartCoroutine(wait (2));
				}
			}
		}else if(ball.GetComponent<L7_ball>().State==1){
			transform.GetComponent<AudioSource> ().clip = ac [2];
			transform.GetComponent<AudioSource> ().Play ();
			// For level 7, levelState[6] becomes 2 and indexes 7 and 8 become 1 unless they
			// already hold 2, and the keys "Level_7" to "Level_9" mirror them.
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
			green.GetComponent<SpriteRenderer>().sortingOrder = -2;
			// Enabling green's collider here makes it hittable by the touch check in the isGuoguan
			// branch.
			green.GetComponent<CircleCollider2D> ().enabled=true;
		}else{
			if(flag==0){
				// Moves power at 2 units per second and reverses it at x ≤ −2 and x ≥ 2, so each
				// sweep across takes about 2 seconds.
				power.transform.Translate (new Vector3 (-Time.deltaTime * 2, 0, 0));
				if (power.transform.position.x <= -2) {
					flag = 1;
				}
			}else{
				power.transform.Translate (new Vector3 (Time.deltaTime * 2, 0, 0));
				if (power.transform.position.x >=2) {
					flag = 0;
				}
			}
			if(Input.touchCount==1){
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// The bottom edge sits at −height·0.005 world units, and touches within 1.2 units
				// of it are ignored; on a 1280-pixel screen only y ≥ −5.2 releases the ball.
				if(touchPos.y >=-height * 0.005f+1.2){
					// Turning off kinematic hands the ball to the physics engine.
					ball.GetComponent<Rigidbody2D>().isKinematic=false;
				}
			}
			// A ball that drops below the screen is put back at (0, 3.5) and made kinematic again,
			// ready for another touch.
			if(ball.transform.position.y <= - height * 0.005f ){
				ball.transform.position = new Vector3(0, 3.5f, 0);
				ball.GetComponent<Rigidbody2D>().isKinematic=true;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo(set_button,new Vector3(0,0,90),1);
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
				iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}
	public void setButton(){
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		if (!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo(set_button,new Vector3(0,0,90),1);
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo(set_button,new Vector3(0,0,-90),1);
			admob.Admob.Instance ().removeBanner ();
		}
	}

	public void menuButton(int num){
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch(num){
		case 1:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait (num));
			break;
		case 2:
			if (levelData.levelState [level] == 0) {
				text.enabled = true;
				// Hides the locked-level message after one second.
				StartCoroutine(wait2 (1));
			} else {
				iTween.MoveTo(transition,new Vector3(0,0,0),1);
				StartCoroutine(wait (num));
			}
			break;
		case 3:
			iTween.MoveTo(transition,new Vector3(0,0,0),1);
			StartCoroutine(wait (num));
			break;
		}
		admob.Admob.Instance ().removeBanner ();
	}
	/// <summary>
	/// num 1 reloads level_7, 2 loads level_8 and 3 the menu scene; 4 waits 7 more seconds, then
	/// drops the banner if the menu is closed.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource> ().clip = ac [0];
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:
			Application.LoadLevel("level_"+level);
			break;
		case 2:
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3:
			Application.LoadLevel("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance ().removeBanner ();
			break;
		}
	}

	/// <summary>
	/// Only num 1 does anything; any other value just waits a second.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch(num){
		case 1:
			text.enabled = false;
			break;
		}
	}
}
