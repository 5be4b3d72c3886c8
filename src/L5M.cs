/*
 * Runs level 5, where the player types a code on a numpad to solve the level and then taps green
 * to move on. keyButton opens and closes the numpad and tracks whether it is open in i. While the
 * menu is closed, Update polls the numpad's L5_keyboard State each frame. Once State reads 1,
 * progress is saved, key_Button is locked, power is shown and numbers is hidden. The menu toggle,
 * ads and delayed scene loads follow the other level scripts, except that key_Button is also
 * disabled while the menu is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L5M : MonoBehaviour
{
	/// <summary>
	/// 0 means the numpad is closed or closing, and 1 means it is open. wait2 reads it to decide
	/// whether to deactivate the numpad.
	/// </summary>
	private byte i;
	private byte level;
	private float height;
	private float width;
	private bool isSet;
	private bool isGuoguan=false;
	private Vector3 wp;
	private Vector2 touchPos;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject numbers;
	public GameObject numpad;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public Button key_Button;
	public GameObject set_button;
	public Text  text;
	public AudioClip[] ac=new AudioClip[3];
	void Start () {
		level = 5;
		height=Screen.height;
		width=Screen.width;
		mainCamera.orthographicSize = height*0.005f;
		backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
		transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
		iTween.MoveTo(transition, new Vector3(width*0.0125f, 0, 0), 2.0f);
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position=new Vector3(-width*0.02f,0,0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30 , 14);
		Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000","ca-app-pub-0000000000000000/1111111111");
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		StartCoroutine(wait(4));
	}
	
	void Update () {
		if (isSet)
		{
		}			
		else if (isGuoguan)
		{
			if (Input.touchCount==1)
			{
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				touchPos = new Vector2(wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
				{
					green.GetComponent<CircleCollider2D>().enabled = false;
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
					StartCoroutine(wait(2));
				}
			}
		}
		else 
		{
			// State stays 1 once set, and setting isGuoguan keeps this block from running again.
			if (numpad.GetComponent<L5_keyboard> ().State == 1)
			{
				GetComponent<AudioSource> ().clip = ac [2];
				GetComponent<AudioSource> ().Play ();
				isGuoguan = true;
				// For level 5 this writes 2 under "Level_5" (levelState[4]) and 1 under "Level_6"
				// and "Level_7" unless they are already 2.
				if (levelData.levelState[level-1] != 2) { levelData.levelState[level-1] = 2; PlayerPrefs.SetInt("Level_"+level, 2); }
				if (levelData.levelState[level] != 2) { levelData.levelState [level] = 1; PlayerPrefs.SetInt ("Level_"+(level+1), 1); }
				if (levelData.levelState[level+1] != 2) { levelData.levelState [level+1] = 1; PlayerPrefs.SetInt ("Level_"+(level+2), 1); }
				// Locking the key button stops the numpad from being reopened after the code is
				// accepted.
				key_Button.interactable = false;
				power.SetActive(true);
				numbers.SetActive(false);
				green.GetComponent<SpriteRenderer> ().sortingOrder = 0;
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{  
			if (!isSet)
			{
				isSet = true;
				// The key button cannot be used while the menu covers the level.
				key_Button.interactable = false;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);
				Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
			}
			else
			{
				isSet = false;
				// Restored only if the level is unsolved, so closing the menu does not re-enable
				// the numpad after a win.
				key_Button.interactable = !isGuoguan;
				iTween.MoveTo(menu, new Vector3(-width * 0.02f, 0, 0), 1.0f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
				Admob.Instance().removeBanner();
			}
		}
	}

	public void setButton()
	{
		GetComponent<AudioSource> ().clip = ac [1];
		GetComponent<AudioSource> ().Play ();		
		if (!isSet)
		{
			isSet = true;
			key_Button.interactable = false;
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);
			Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
		}
		else
		{
			isSet = false;
			key_Button.interactable = !isGuoguan;
			iTween.MoveTo(menu, new Vector3(-width*0.02f, 0, 0), 1.0f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
			Admob.Instance().removeBanner();
		}
	}
	public void keyButton()
	{
		GetComponent<AudioSource> ().clip = ac [1];
		GetComponent<AudioSource> ().Play ();
		if (i == 0)
		{
			i = 1;
			numpad.SetActive (true);
			// The object is activated before the scale-up so the tween is visible.
			iTween.ScaleTo (numpad, new Vector3 (1, 1, 0), 1.0f);
		}
		else
		{
			i = 0;
			iTween.ScaleTo (numpad, new Vector3 (0.1f, 0.1f, 0), 1.0f);
			// Deactivation waits 0.5 s for the shrink tween. If the numpad is reopened in that
			// time, i is 1 and it stays active.
			StartCoroutine (wait2 (2));
		}
	}
	public void menuButton(int num)
	{
		GetComponent<AudioSource> ().clip = ac [1];
		GetComponent<AudioSource> ().Play ();
		switch (num)
		{
			case 1:
			{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}
		case 2:
			{
				// levelState[5] is level 6's entry; while it is 0, the text shows for one second
				// instead.
				if(levelData.levelState[level]==0)
				{
					text.enabled=true;
					StartCoroutine(wait2(1));
					break;
				}
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}
		case 3:
			{				
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
				StartCoroutine(wait(num));
				break;
			}		     
		}
		Admob.Instance().removeBanner();
	}
	IEnumerator wait(int num)
	{
		GetComponent<AudioSource> ().clip = ac [0];
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds(1f);		
		switch (num)
		{
			case 1:
			{
				Application.LoadLevel("level_"+level);
				break;
			}
		case 2:
			{
				Application.LoadLevel("level_"+(level+1));
				break;
			}
		case 3:
			{
				Application.LoadLevel("menu");
				break;
			}
		case 4:
			{
				yield return new WaitForSeconds(7f);
				if (!isSet) Admob.Instance().removeBanner();
				break;
			}
		}
	}
	/// <summary>
	/// num 1 hides the locked-level text after 1 s. Any other value takes the numpad path, which
	/// deactivates it after 0.5 s only if it is still closed.
	/// </summary>
	IEnumerator wait2(int num)
	{
		if (num == 1)
		{
			yield return new WaitForSeconds (1f);
			text.enabled=false;
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		if(i == 0) numpad.SetActive(false);
	}
}
