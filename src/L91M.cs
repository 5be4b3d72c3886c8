/*
 * Runs a drag-to-sort puzzle. Start shuffles the positions of five letter tiles, and the player
 * drags them with one finger. Each tile's L91_n script reports State 1 while the tile rests on its
 * own named slot. When all five report 1 in the same frame, Update saves this level as cleared,
 * unlocks the next two, snaps the tiles onto `circles` and slides b1 and b2 apart. A second later
 * it enables `green`, and a tap on it loads the next level. Menu, banner and scene loading follow
 * setButton, menuButton and wait.
 */
using UnityEngine;
using System.Collections;

public class L91M : MonoBehaviour {

	private float height;
	private float width;
	private byte level = 0;
	/// <summary>
	/// Index of the tile being dragged; meaningful only while isLock is true.
	/// </summary>
	private byte flag = 0;
	private bool isSet = false;
	private bool isGuoguan = false;
	/// <summary>
	/// Holds from the touch that grabs a tile until that touch ends or is canceled, so a fast drag
	/// that slips off the tile's collider still moves it.
	/// </summary>
	private bool isLock = false;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public AudioClip[] ac = new AudioClip[3];
	public GameObject green;
	public GameObject b1;
	public GameObject b2;
	public GameObject[] letters;
	public GameObject[] circles;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public UnityEngine.UI.Text text;
	private Vector3 wp;
    private Vector2 touchPos;

	void Start () {
		level = 91;
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
		b1.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
		b2.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
		b1.transform.Translate(0, height * 0.005f, 0);
		b1.transform.Translate(0, -height * 0.005f, 0);
		transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
		//transition
		iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 2f);

		//menu
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
		menu.transform.position = new Vector3(-width / 50f, 0, 0);
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30,14);

		// Twenty random swaps with tile 0 shuffle where the tiles lie; each tile keeps its letter,
		// its script and its slot name.
		for(byte i = 0; i < 20; i++){
			// Random.Range with int bounds excludes 5, so num is 0–4; a draw of 0 swaps tile 0
			// with itself.
			byte num = (byte)Random.Range(0, 5);
			Vector3 place = letters[0].transform.position;
			letters[0].transform.position = letters[num].transform.position;
			letters[num].transform.position = place;
		}

		admob.Admob.Instance().initAdmob("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111");

		// 设置横幅位置
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);

		StartCoroutine(wait(4));
	}
	
	void Update () {
		if(!isSet){
			if(isGuoguan){
				if(Input.touchCount == 1){
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
						green.GetComponent<CircleCollider2D>().enabled = false;
						iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
						StartCoroutine(wait(2));
					}
				}
			}
			else{
				// Each slot in letters must carry the matching script type, letters[0] with L91_1
				// and so on, or GetComponent returns null here.
				if(letters[0].GetComponent<L91_1>().State == 1 &&
				    letters[1].GetComponent<L91_2>().State == 1 &&
				    letters[2].GetComponent<L91_3>().State == 1 &&
				    letters[3].GetComponent<L91_4>().State == 1 &&
				    letters[4].GetComponent<L91_5>().State == 1
				    ){
					transform.GetComponent<AudioSource>().clip = ac[2];
					transform.GetComponent<AudioSource>().Play();
					// With level 91, index 90 is this level; indices 91 and 92 are levels 92 and
					// 93, saved as "Level_92" and "Level_93" with state 1 unless already cleared.
					if(levelData.levelState[level - 1] != 2){
						levelData.levelState[level - 1] = 2;
						PlayerPrefs.SetInt("Level_" + level, 2);
					}
					if(levelData.levelState[level] != 2){
						levelData.levelState[level] = 1;
						PlayerPrefs.SetInt("Level_" + (level + 1), 1);
					}
					if(levelData.levelState[level + 1] != 2){
						levelData.levelState[level + 1] = 1;
						PlayerPrefs.SetInt("Level_" + (level + 2), 1);
					}
					isGuoguan = true;
					// Tile i moves to circles[i], so circles needs at least as many entries as
					// letters.
					for(byte i = 0; i < letters.Length; i++){
						iTween.MoveTo(letters[i], circles[i].transform.position, 1);
					}
					iTween.MoveTo(b1, b1.transform.position + new Vector3(0, 1.3f, 0) , 1);
					iTween.MoveTo(b2, b2.transform.position - new Vector3(0, 1.3f, 0) , 1);
					// wait2(2) enables green's collider only after the one-second tile and bar
					// moves, and sets its sortingOrder to 0.
					StartCoroutine(wait2(2));
				}
				else if(Input.touchCount == 1){
					wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos = new Vector2(wp.x, wp.y);
					// Hit-testing runs only while no tile is held; the first tile whose collider
					// matches the touch point is grabbed.
					if(!isLock){
						for(byte i = 0; i < letters.Length; i++){
							if(letters[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)){
								flag = i;
								isLock = true;
								// The checks below run on this frame too, so a touch that ends
								// as it grabs releases the tile.
								break;
							}
						}
					}
					if(isLock){
						// The held tile follows the finger at z 0.
						letters[flag].transform.position = new Vector3(touchPos.x, touchPos.y, 0);
					}
					if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled){
						isLock = false;
					}
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!isSet){
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			}
			else{
				isSet = false;
				iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
				admob.Admob.Instance().removeBanner();
			}
		}
	}

	public void setButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		if(!isSet){
			isSet = true;
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		}
		else{
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	public void menuButton(int num){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		switch(num){
		case 1 : iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		// Index 91 is level 92's entry; 0 means locked, so text is shown for a second instead of
		// loading.
		case 2 : if(levelData.levelState[level] == 0){
				text.enabled = true;
				StartCoroutine(wait2(1));
			}
			else{
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
				StartCoroutine(wait(num));
			}
			break;
		case 3 : iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
			StartCoroutine(wait(num));
			break;
		}
		admob.Admob.Instance().removeBanner();
	}

	/// <summary>
	/// Case 2 loads "level_92"; case 4 waits eight seconds in all before removing the banner,
	/// unless the menu is open.
	/// </summary>
	IEnumerator wait(int num){
		transform.GetComponent<AudioSource>().clip = ac[0];
		transform.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch(num){
		case 1: Application.LoadLevel("level_" + level);
			break;
		case 2 : Application.LoadLevel("level_" + (level + 1));
			break;
		case 3 : Application.LoadLevel("menu");
			break;
		case 4 : yield return new WaitForSeconds(7f);
				if(!isSet) admob.Admob.Instance().removeBanner();
			break;
		}
	}
	
	/// <summary>
	/// Case 1 hides the locked-level text; case 2 readies green for the tap that leaves the level.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds(1);
		switch(num){
		case 1 : text.enabled = false;
			break;
		case 2 : green.GetComponent<CircleCollider2D>().enabled = true;
			green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			break;
		}
	}
}
