/*
 * Runs one puzzle level. It scales the scene to the screen, drifts a masked halo with device tilt,
 * and waits for the keypad on numpad to report a correct code. Update polls that keypad's State
 * each frame. Once State reads 1, the level is saved as solved, the halo is destroyed, and a later
 * single touch on green slides the transition in and loads the next scene. isSet, toggled by
 * Escape or setButton, freezes play and tilt while the slide-in menu is open. Every scene change
 * goes through wait, which plays ac[0] and loads after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L24M : MonoBehaviour {

	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject halo;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Button key_button;
	public AudioClip[] ac = new AudioClip[3];
	public Text text;
	
	private float height;
	private float width;
	private float offsetX;
	private float offsetY;
	/// <summary>
	/// Level number used for scene names, PlayerPrefs keys and levelState indices; levelState[level
	/// - 1] holds this level.
	/// </summary>
	private byte level;
	/// <summary>
	/// Keypad toggle for keyButton: 0 closed, 1 open. wait2 also reads it to cancel a pending hide.
	/// </summary>
	private byte i;
	/// <summary>
	/// True while the settings menu is open; touch input, keypad polling and tilt all stop while it
	/// is set.
	/// </summary>
	private bool isSet;
	/// <summary>
	/// Set once the keypad code is accepted; it switches Update from polling the keypad to waiting
	/// for a tap on green.
	/// </summary>
	private bool isGuoguan;
	private Vector3 wp;
	private Vector2 touchPos;
	private admob.Admob ad;
	
	void Awake () {
		// Physics2D.gravity is global, so this turns off 2D gravity for the whole scene.
		Physics2D.gravity = new Vector2(0, 0);
	}

	// Use this for initialization
	void Start () 
	{
		level = 24;
		height = Screen.height;
		width = Screen.width;
		// Orthographic size is half the view height in world units, so height * 0.005 gives 100
		// pixels per unit; a 640-pixel-high screen yields 3.2.
		mainCamera.orthographicSize = height * 0.005f;
		// Sprites are laid out for a 384x640 reference screen and stretched by each axis ratio.
		backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1);
		transition.transform.localScale = new Vector3(width/ 350.0f, height / 640.0f, 1);
		// The halo gets one uniform scale from the larger ratio so it still covers both axes: on
		// 1080x1920 the ratios are 2.8125 and 3, so it uses 3.
		if (width / 384.0f > height / 640.0f)
		{
			halo.transform.localScale = new Vector3(width / 384.0f, width / 384.0f, 1);
		}
		else
		{
			halo.transform.localScale = new Vector3(height / 640.0f, height / 640.0f, 1);
		}
		// Moves the transition cover away to the right over two seconds; each scene change slides
		// it back to the origin first.
		iTween.MoveTo(transition, new Vector3(width / 80.0f,0,0), 2);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		// The menu starts off to the left at -width/50 and is slid to the origin when opened.
		menu.transform.position = new Vector3(-width / 50.0f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// wait(4) removes the start-up banner after eight seconds (one plus seven), unless the
		// menu is open by then, since the menu shows its own banner.
		StartCoroutine(wait(4));
		ad = admob.Admob.Instance();
		// Preloads an interstitial so one can be shown when the player taps green after solving.
		if (!ad.isInterstitialReady())
		{
			ad.loadInterstitial();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Solved and menu closed: only a single touch that lands on green's collider advances.
		if (!isSet && isGuoguan)
		{
			if (Input.touchCount == 1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					// Disabling the collider stops later touches from starting a second transition
					// during the one-second load delay.
					green.GetComponent<CircleCollider2D>().enabled = false;
					if (ad.isInterstitialReady())
					{
						ad.showInterstitial();
					}
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
					StartCoroutine(wait(2));
				}
			}
		}
		else if (!isSet)
		{
			// Not yet solved: polls the keypad each frame. After a hit, isGuoguan makes the first
			// branch run instead, so the save below happens once.
			if (numpad.GetComponent<L24_keyboard>().State == 1)
			{
				isGuoguan = true;
				key_button.interactable = false;
				GetComponent<AudioSource>().clip = ac[2];
				GetComponent<AudioSource>().Play();
				// A levelState of 2 is never lowered. This level becomes 2, and each of the next
				// two becomes 1 unless already 2. PlayerPrefs keys use the index plus one, so
				// level 24 writes Level_24, Level_25 and Level_26.
				if (levelData.levelState[level - 1] != 2)
				{
					levelData.levelState[level - 1] = 2;
					PlayerPrefs.SetInt("Level_" + level, 2);
				}
				if (levelData.levelState[level] != 2)
				{
					levelData.levelState[level] = 1;
					PlayerPrefs.SetInt("Level_" + (level + 1), 1);
				}
				if (levelData.levelState[level + 1] != 2)
				{
					levelData.levelState[level + 1] = 1;
					PlayerPrefs.SetInt("Level_" + (level + 2), 1);
				}
				// FixedUpdate stops touching the halo once isGuoguan is set, so nothing in this
				// class uses it after this.
				Destroy(halo);
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			}
		}
		// Escape mirrors setButton, without the click sound.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!isSet)
			{
				isSet = true;
				key_button.interactable = false;
				iTween.MoveTo(menu,new Vector3(0,0,0),1);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				// Closing the menu re-enables the keypad button only if the level is still
				// unsolved.
				key_button.interactable = !isGuoguan;
				iTween.MoveTo(menu,new Vector3(-width / 50.0f, 0, 0),1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	
	void FixedUpdate()
	{
		// Tilt scrolls the halo's _Mask texture offset at 0.1 per fixed step, opposite to device
		// acceleration, and wraps each axis within -0.5 to 0.5.
		if (isSet)
		{
			return;
		}
		if (!isGuoguan)
		{
			wp = Vector2.zero;
			wp.x = Input.acceleration.x;
			wp.y = Input.acceleration.y;
			offsetX = halo.GetComponent<SpriteRenderer>().material.GetTextureOffset("_Mask").x;
			offsetY = halo.GetComponent<SpriteRenderer>().material.GetTextureOffset("_Mask").y;
			halo.GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", new Vector2(offsetX + wp.x * -0.1f, offsetY + wp.y * -0.1f));
			offsetX = halo.GetComponent<SpriteRenderer>().material.GetTextureOffset("_Mask").x;
			offsetY = halo.GetComponent<SpriteRenderer>().material.GetTextureOffset("_Mask").y;
			// Wrap example: an x offset of 0.48 with acceleration x of -0.3 becomes 0.51, which is
			// reset to -0.5.
			if (offsetX >= 0.5)
			{
				halo.GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", new Vector2(-0.5f, offsetY));
			}
			else if (offsetX <= -0.5)
			{
				halo.GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", new Vector2(0.5f, offsetY));
			}
			if (offsetY >= 0.5)
			{
				halo.GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", new Vector2(offsetX, -0.5f));
			}
			else if (offsetY <= -0.5)
			{
				halo.GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", new Vector2(offsetX, 0.5f));
			}
		}
	}
	
	/// <summary>
	/// Menu toggle for the UI button; the banner shows while the menu is open and is removed on
	/// close.
	/// </summary>
	public void setButton()
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if (!isSet)
		{
			isSet = true;
			key_button.interactable = false;
			iTween.MoveTo(menu,new Vector3(0,0,0),1);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			key_button.interactable = !isGuoguan;
			iTween.MoveTo(menu,new Vector3(-width / 50.0f, 0, 0),1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	/// <summary>
	/// num 1 reloads this level, 2 goes to the next one and 3 goes to the menu scene, each after
	/// the transition slides in. The banner is removed in every case.
	/// </summary>
	public void menuButton(int num)
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch (num)
		{
		case 1:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2:
			// The next level is locked while levelState[level] is 0; the text message shows for
			// one second instead.
			if (levelData.levelState[level] == 0)
			{
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			else
			{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	
	/// <summary>
	/// Opens the keypad at full scale, or shrinks it to 0.1 and hides it half a second later. wait2
	/// hides it only if i is still 0, so reopening within that half second keeps it active.
	/// </summary>
	public void keyButton()
	{
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		if (i == 0)
		{
			i = 1;
			iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1);
			numpad.SetActive(true);
		}
		else
		{
			i = 0;
			iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
			StartCoroutine(wait2(2));
		}
	}
	
	/// <summary>
	/// Plays ac[0] and waits one second so the transition can slide in before the scene loads. num
	/// values match menuButton's; 4 only handles the start-up banner.
	/// </summary>
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num)
		{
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
	
	IEnumerator wait2(int num)
	{
		if (num == 1)
		{
			yield return new WaitForSeconds(1);
			text.enabled = false;
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			if (i == 0) numpad.SetActive(false);
		}
	}
}
