/*
 * Runs a compass level: Start fits the scene to the screen, turns on the device compass and shows
 * a banner for about 8 s. Each frame, Update turns the arrow to the compass heading. When L49_d
 * reports the arrow over green and the player taps the arrow, the level is saved as won and wait2
 * sets isGuoguan a second later. After that, a tap on green slides the transition in and wait
 * loads the next scene. The settings button and Escape toggle isSet, which pauses this logic, and
 * menuButton handles restart, next and menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;//guanggao

public class L49M : MonoBehaviour
{
	private AudioSource audio;
	private float height;
	private float width;
	private Vector3 wp;//touch point in world space
	private Vector2 touchPos;//touch in 2D
	
	//UI
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject green;
	public GameObject arrow;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	
	//logic
	private byte level;
	private bool isSet = false;
	private bool isGuoguan = false;
	
	//sound
	public AudioClip[] ac = new AudioClip[3];
	
	void Start () {
		level = 49;
		height = Screen.height;
		width = Screen.width;
		
		//main component
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3 (width/384, height/640, 1);
		transition.transform.localScale = new Vector3 (width/350, height/640, 1);
		iTween.MoveTo (transition, new Vector3 (width/80, 0, 0), 2);
		
		//menu back
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);//whole screen
		//menu x
		menu.transform.position = new Vector3 (-width/50, 0, 0);//when startup
		//UIbar size
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);//14 is the height
		
		Input.compass.enabled = true;
		Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine (wait (4));
	}

	void Update () {
		if(isSet) {
		} else if(isGuoguan) {
			if(Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch(0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				if(green.GetComponent<CircleCollider2D> () == Physics2D.OverlapPoint(touchPos)) {
					// Disabling green's collider means only the first frame of the touch starts
					// the transition and scene load.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
					StartCoroutine (wait (2));
				}
			}
		} else {
			// Sets the arrow's z rotation to the heading in degrees, so a heading of 90 gives a
			// quarter turn.
			arrow.transform.rotation = Quaternion.Euler(0, 0, Input.compass.trueHeading);
			// IsTrigger is 1 only while the arrow's collider is touching the object named "green".
			// The win below stops the compass, so it runs once.
			if(Input.compass.enabled && arrow.GetComponent<L49_d>().IsTrigger == 1 && Input.touchCount == 1){
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch(0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// The touch counts only if the collider found at that point is the arrow's own.
				if(arrow.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					Input.compass.enabled=false;
					audio = transform.GetComponent<AudioSource> ();
					audio.clip = ac [2];
					audio.Play ();
					// Marks level 49 (slot 48, key Level_49) as won, and raises slots 49 and 50 to
					// 1 unless they are already 2.
					if(levelData.levelState [level - 1] != 2) {
						levelData.levelState [level - 1] = 2;
						PlayerPrefs.SetInt ("Level_" + level, 2);
					}
					if(levelData.levelState [level] != 2) {
						levelData.levelState [level] = 1;
						PlayerPrefs.SetInt ("Level_" + (level+1), 1);
					}
					if(levelData.levelState [level + 1] != 2) {
						levelData.levelState [level + 1] = 1;
						PlayerPrefs.SetInt ("Level_" + (level+2) , 1);
					}
					// isGuoguan is set 1 s later by wait2, so the same touch cannot also count as
					// a tap on green.
					StartCoroutine(wait2(2));
					// green's collider is enabled here so the tap test in the isGuoguan branch can
					// find it.
					green.GetComponent<CircleCollider2D>().enabled = true;
					green.GetComponent<SpriteRenderer>().sortingOrder = 0;
				}
			}
		}
		
		if(Input.GetKeyDown (KeyCode.Escape)) {
			if(!isSet) {
				isSet = true;
				iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
				iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				Admob.Instance().removeBanner();
			}
		}
	}
	public void setButton ()
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac[1];
		audio.Play ();
		
		if(!isSet) {
			isSet = true;
			iTween.MoveTo (menu, new Vector3 (0, 0, 0), 1);
			iTween.RotateTo (set_button, new Vector3 (0, 0, 90), 1);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo (menu, new Vector3 (-width/50, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			Admob.Instance().removeBanner();
		}
	}
	/// <summary>
	/// For next (2), a slot of 0 for the following level keeps the player here and shows text for 1
	/// s. Restart, menu and an unlocked next slide the transition in and load through wait.
	/// </summary>
	public void menuButton (int num)
	{
		audio = transform.GetComponent<AudioSource> ();
		audio.clip = ac [1];
		audio.Play ();
		
		switch (num)
		{
		case 1://restart
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		case 2://next
			if(levelData.levelState[level] == 0) {
				text.enabled = true;
				StartCoroutine(wait2(1));
			} else {
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
				StartCoroutine (wait (num));
			}
			break;
		case 3://menu
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		Admob.Instance().removeBanner();
	}

	/// <summary>
	/// num 1 to 3 load level_49, level_50 or menu after the 1 s sound. num 4, started from Start,
	/// removes the banner 8 s in unless the menu is open.
	/// </summary>
	IEnumerator wait (int num)
	{
		audio = transform.GetComponent<AudioSource>();
		audio.clip = ac[0];
		audio.Play ();
		yield return new WaitForSeconds (1);
		switch (num)
		{
		case 1://restart
			Application.LoadLevel ("level_" + level);
			break;
		case 2://next
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3://menu
			Application.LoadLevel ("menu");
			break;
		case 4:
			yield return new WaitForSeconds(7);
			if(!isSet) Admob.Instance().removeBanner();
			break;
		}
	}
	
	/// <summary>
	/// Both cases wait 1 s: 1 hides the locked-level text, and 2 ends play by setting isGuoguan.
	/// </summary>
	IEnumerator wait2 (int num)
	{
		yield return new WaitForSeconds (1);
		switch (num)
		{
		case 1:
			text.enabled = false;
			break;
		case 2:
			isGuoguan = true;
			break;
		}
	}
}

/// <summary>
/// Sits on the arrow and reports whether it is inside green, tinting the arrow white while inside
/// and red after leaving.
/// </summary>
public class L49_d : MonoBehaviour
{
	private byte isTrigger = 0;
	public byte IsTrigger {get{return isTrigger;}}
	
	private void OnTriggerStay2D (Collider2D other)
	{
		if(other.name == "green") {
			isTrigger = 1;
			transform.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255);
		}
	}
	/// <summary>
	/// Runs for any collider that leaves, whatever its name, clearing the flag and tinting the
	/// arrow red.
	/// </summary>
	private void OnTriggerExit2D (Collider2D other)
	{
		isTrigger = 0;
		transform.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
	}
}
