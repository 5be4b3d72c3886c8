/*
 * Runs level 63, a find-the-odd-tile level: shuffle paints all 24 buttons one random color and one
 * random button a shade shifted by 6 per channel, and colorButton compares the index it is given
 * with that position. A correct tap saves progress, destroys butts, activates power and sets
 * green's sorting order to 0; every second wrong tap reshuffles. After solving, Update waits for a
 * tap on green to load the next scene, while isSet, toggled by Escape or setButton, opens the
 * slide-in menu and banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L63M : MonoBehaviour {
	private float height;
	private float width;
	private byte level;
	private byte curPos;
	private byte count;
	private byte r, g, b;
	private bool isSet;
	private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	public AudioClip[] ac = new AudioClip[3];
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject[] buttons = new GameObject[24];
	public GameObject power;
	public GameObject green;
	public GameObject butts;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;

	void Start () {
		level = 63;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width/384f, height/640f, 1f);
		transition.transform.localScale = new Vector3(width/350f, height/640f, 1f);
		iTween.MoveTo(transition, new Vector3(width/80f, 0, 0), 2f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width/50f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

		shuffle();
		Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY");
		Admob.Instance().showBannerRelative(AdSize.Banner,AdPosition.TOP_CENTER,0);
		StartCoroutine(wait(4));
	}

	void shuffle() {
		// Random.Range with integers excludes the upper bound, so each channel falls in 0 to 255
		// and fits a byte.
		r = (byte)Random.Range(0, 256);
		g = (byte)Random.Range(0, 256);
		b = (byte)Random.Range(0, 256);

		for(byte i = 0; i < 24; i++)
			buttons[i].GetComponent<Image>().color = new Color32(r, g, b, 255);
		curPos = (byte)Random.Range(0, 24);
		// The odd tile is 6 lower in each channel; Abs reflects small values instead of wrapping,
		// e.g. r = 200 gives 194 and r = 2 gives 4.
		buttons[curPos].GetComponent<Image>().color = new Color32((byte)Mathf.Abs(r-6), (byte)Mathf.Abs(g-6), (byte)Mathf.Abs(b-6), 255);
	}

	void Update () {
		if(isSet && !Input.GetKeyDown(KeyCode.Escape))
			return;
		if(isGuoguan) {
			if(Input.touchCount == 1) 
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				// Only a tap whose point hits green's own collider advances; disabling it keeps
				// later frames from starting the load again.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(2));
				}
			}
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
				// Next is refused while the next level's entry, levelState[63], is still 0; the
				// text shows for one second instead.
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

	//方块按钮
	public void colorButton(int num) {
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();

		// num is the tapped button's index and is compared with the odd tile's position chosen in
		// shuffle.
		if(num == curPos) {
			isGuoguan = true;
			transform.GetComponent<AudioSource>().clip = ac[2];
			transform.GetComponent<AudioSource>().Play();

			// Index level-1 is this level in levelState, while PlayerPrefs keys count from 1:
			// level 63 is marked 2, and levels 64 and 65 become 1 unless already 2.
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

			// Destroy removes butts and everything under it from the scene once the level is
			// solved.
			Destroy(butts);
			power.SetActive(true);
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		else {
			// Wrong taps are counted; on the second, the count resets and shuffle repaints
			// everything with a new color and odd position.
			count += 1;
			if(count == 2) {
				count = 0;
				shuffle();
				StartCoroutine(wait2(2));
			}
		}
	}

	IEnumerator wait(int num) {
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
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
				// Case 4, started from Start, hides the banner about 8 seconds in unless the menu
				// is open.
				yield return new WaitForSeconds(7f);
				if(!isSet) Admob.Instance().removeBanner();
				break;
			}
		}
	}

	IEnumerator wait2(int num) {

		switch (num){
			case 1:{
				yield return new WaitForSeconds(1f);
				text.enabled = false;
				break;
			}
		}
	}
}
