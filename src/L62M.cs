/*
 * Runs level 62, where the ball is steered by tilting the device: gravity is turned off and
 * FixedUpdate pushes the ball with the accelerometer until its L62_ball component reports State 2.
 * Update then saves progress and waits for a tap on the green object, which slides the transition
 * in and loads the next scene through wait. The isSet flag, toggled by Escape or setButton, shows
 * the slide-in menu and banner and pauses tap handling, solve detection and ball forcing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L62M : MonoBehaviour {
	private float height;
	private float width;
	private byte level;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	private Admob ad;
	public AudioClip[] ac = new AudioClip[3];
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject ball;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;

	void Awake() {
		// With no gravity, the tilt force in FixedUpdate is the only push on the ball.
		Physics2D.gravity = new Vector2(0,0);
	}
	void Start () {
		level = 62;
		height = Screen.height;
		width = Screen.width;
		// Ties the camera to screen height: a 1280-pixel-tall screen gives an orthographic
		// half-height of 6.4 world units.
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width/384f, height/640f, 1f);
		transition.transform.localScale = new Vector3(width/350f, height/640f, 1f);
		// The transition slides away to x = width/80 over 2 seconds; each scene change moves it
		// back to the origin first.
		iTween.MoveTo(transition, new Vector3(width/80f, 0, 0), 2f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width/50f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

		Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		// Case 4 of wait removes the banner about 8 seconds after Start unless the menu is open by
		// then.
		StartCoroutine(wait(4));
		ad = Admob.Instance();
		if(!ad.isInterstitialReady())
			ad.loadInterstitial();
	}

	void Update () {
		// An open menu freezes touch handling and solve detection until Escape closes it.
		if(isSet && !Input.GetKeyDown(KeyCode.Escape))
			return;
		if(isGuoguan) {
			if(Input.touchCount == 1) 
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// OverlapPoint returns one collider at the touch point, so the tap counts only
				// when it is green's own collider; disabling that collider keeps later frames from
				// starting the load again.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					if(ad.isInterstitialReady())
						ad.showInterstitial();
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(2));
				}
			}
		}
		else if(ball.GetComponent<L62_ball>().State == 2) {
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();
			// levelState is indexed from 0 while PlayerPrefs keys count from 1, so for level 62
			// index 61 and key Level_62 are set to 2, and indices 62 and 63 (keys Level_63 and
			// Level_64) become 1 unless already 2.
			if(levelData.levelState[level-1] != 2) {
				levelData.levelState[level-1] = 2;
				PlayerPrefs.SetInt("Level_" + level, 2);
			}
			if(levelData.levelState[level] != 2) {
				levelData.levelState[level] = 1;
				PlayerPrefs.SetInt("Level_" + (level+1), 1);
			}
			if(levelData.levelState[level+1] != 2) {
				levelData.levelState[level+1] = 1;
				PlayerPrefs.SetInt("Level_" + (level+2), 1);
			}

			isGuoguan = true;
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(!isSet) {
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0,0,0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
				Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
			}
			else {
				isSet = false;
				iTween.MoveTo(menu, new Vector3(-width/50f, 0, 0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
				Admob.Instance().removeBanner();
			}
		}
	}
	
	void FixedUpdate () {
		if(isSet)
			return;
		if(!isGuoguan) {
			wp = Vector2.zero;
			// Only the x and y tilt are used; scaled by 10, a tilt reading of 0.3 on x adds a
			// force of 3 along x each physics step.
			wp.x = Input.acceleration.x;
			wp.y = Input.acceleration.y;
			ball.GetComponent<Rigidbody2D>().AddForce(wp * 10);
		}
	}
	
	//设置按钮
	public void setButton() {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet) {
			isSet = true;
			iTween.MoveTo(menu, new Vector3(0,0,0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
			Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		}
		else {
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width/50f, 0, 0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
			Admob.Instance().removeBanner();
		}
	}

	//菜单按钮（重玩，下一关， 选关）
	public void menuButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch (num) {
			case 1:{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(num));
				break;
			}
			case 2:{
				// levelState[level] is the next level's entry; while it is 0 the next scene is not
				// loaded and the text is shown for one second instead.
				if(levelData.levelState[level] == 0) {
					text.enabled = true;
					StartCoroutine(wait2(1));
				}
				else {
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(num));
				}
				break;
			}
			case 3:{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(num));
				break;
			}
		}
		Admob.Instance().removeBanner();
	}

	IEnumerator wait(int num) {
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		// The one-second pause lets the 1-second transition tween finish before the scene is
		// loaded.
		yield return new WaitForSeconds(1f);
		switch (num){
			case 1:
				Application.LoadLevel("level_" + level);
				break;
			case 2:
				Application.LoadLevel("level_" + (level + 1));
				break;
			case 3:
				Application.LoadLevel("menu");
				break;
			case 4: {
				yield return new WaitForSeconds(7f);
				if(!isSet) Admob.Instance().removeBanner();
				break;
			}
		}
	}

	IEnumerator wait2(int num) {
		yield return new WaitForSeconds(1f);
		switch (num){
			case 1:{
				text.enabled = false;
				break;
			}
		}
	}
}
