/*
 * Runs one level of a 4x4 sliding-tile puzzle. Start scales the camera and UI to the screen, fills
 * both grids with the solved order 0–15 and shuffles currentMap by random moves of the blank,
 * whose value is 15. Tile buttons call tileKey, which slides a tile into an adjacent blank in
 * currentMap and in the cell-indexed butts array, while Update runs check each frame until the
 * grids match again. A solve saves progress and waits for a touch on green, then the wait
 * coroutine loads the next scene. setButton and Escape toggle the settings menu and banner, and
 * isSet pauses puzzle handling meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L38M : MonoBehaviour {
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public GameObject power;
	public GameObject green;
	public GameObject earth;
	public GameObject tiles;
	/// <summary>
	/// Tile buttons indexed by cell (row*4+column, see cellIndex). It needs at least 16 entries,
	/// and entry i is kept as the button shown at cell i, so it is reordered in step with
	/// currentMap.
	/// </summary>
	public Button[] butts;
	public GameObject menuBack;
	public GameObject menu;
	public GameObject UIbar;
	public GameObject set_button;
	public Text text;
	/// <summary>
	/// Clips by index: 0 plays in wait before a scene change, 1 on button presses, 2 when the
	/// puzzle is solved.
	/// </summary>
	public AudioClip[] ac = new AudioClip[3];
	float height;
	float width;
	/// <summary>
	/// This scene's level number, 38. It forms scene names "level_N" and keys "Level_N", and as
	/// level-1 it indexes levelData.levelState, which is zero-based.
	/// </summary>
	byte level;
	/// <summary>
	/// Scratch mark used by check. check resets it to 0 before returning false, so it is 0 between
	/// calls.
	/// </summary>
	byte flag;
	/// <summary>
	/// Solved layout: cell (i,j) holds i*4+j. currentMap is the live layout compared against it.
	/// </summary>
	byte[,] originalMap = new byte[4, 4];
	byte[,] currentMap = new byte[4, 4];
	/// <summary>
	/// Row and column shared by setMap, where they track the blank, and tileKey, where they locate
	/// the tapped tile; temp is the swap slot for both.
	/// </summary>
	int mapX, mapY, temp;
	/// <summary>
	/// isSet is true while the settings menu is out. isGuoguan is true from the solve until the
	/// scene changes.
	/// </summary>
	bool isSet;
	bool isGuoguan;
	Vector3 wp;
	Vector2 touchPos;
	Button bt;
	admob.Admob ad;

	// Use this for initialization
	void Start () {
		level = 38;
		height = Screen.height;
		width = Screen.width;
		// Orthographic size is half the view height in world units, so each world unit spans 100
		// pixels: a 640-pixel-high screen gives 3.2.
		mainCamera.orthographicSize = height * 0.005f;
		// Scale factors take 384x640 as the reference size; on a 768x1280 screen both come to 2.
		backGround.transform.localScale = new Vector3 (width / 384f, height / 640f, 1);
		transition.transform.localScale = new Vector3 (width / 350f, height / 640f, 1);
		// Slides the transition object away over 2 seconds. Restart, skip, quit and next-level all
		// move it back to the origin before a scene loads.
		iTween.MoveTo (transition, new Vector3 (width / 80f, 0, 0), 2f);
		menuBack.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + 200, height + 200);
		// Parks the menu at -width/50 world units, the same closed position that setButton returns
		// it to.
		menu.transform.position = new Vector3 (-width / 50f, 0, 0);
		UIbar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - 30, 14);

		for (byte i = 0; i < 4; i++) {
			for (byte j = 0; j < 4; j++) {
				// Both grids start solved, with the blank value 15 at (3,3), which is where setMap
				// expects to find it.
				originalMap [i, j] =  (byte)(i * 4 + j);
				currentMap [i, j] = (byte)(i * 4 + j);
			}
		}
		// Shuffles only by moving the blank, so the resulting layout can always be solved by
		// sliding tiles back.
		setMap (currentMap);

		//初始化admob api
		admob.Admob.Instance ().initAdmob ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		// wait(4) waits 8 seconds in all and then hides the banner shown above, unless the
		// settings menu has opened in the meantime.
		StartCoroutine (wait(4));

		//首次进游戏加载广告
		ad = admob.Admob.Instance ();
		// Preloads an interstitial so Update can show it when the player moves on to the next
		// level.
		if (!ad.isInterstitialReady ()) {
			ad.loadInterstitial ();
		}
	}

	// Update is called once per frame
	void Update () {
		// Branch order matters. With the menu open nothing below runs except the Escape check, and
		// once isGuoguan is set the solved check is skipped, so the win block runs only once per
		// scene.
		if (isSet) {//如果设置状态栏开启
		} else if (isGuoguan) {//如果进入过关状态
			//通关后玩家触屏
			if (Input.touchCount == 1) {
				wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				touchPos = new Vector2 (wp.x, wp.y);
				// OverlapPoint returns the collider under the touch in world space; a match with
				// green's collider means the touch landed on green.
				if(green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					// Disabling the collider first keeps a held or repeated touch from starting
					// the transition twice.
					green.GetComponent<CircleCollider2D> ().enabled = false;
					//进入下一关，显示插页广告
					if (ad.isInterstitialReady ()) {
						ad.showInterstitial ();
					}
					iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
					// wait(2) loads scene "level_" + (level + 1) one second after the transition
					// starts moving in.
					StartCoroutine (wait (2));
				}
			}
		} else if (check ()) {//若矩阵排列正确
			//播放成功音效
			transform.GetComponent<AudioSource> ().clip = ac [2];
			transform.GetComponent<AudioSource> ().Play ();
			//更改关卡状态
			if (levelData.levelState [level - 1] != 2) {
				levelData.levelState [level - 1] = 2;
				PlayerPrefs.SetInt ("Level_" + level, 2);
			}
			// The next two levels are set to 1 only if they are not already 2, so replaying a
			// level never lowers later progress.
			if (levelData.levelState [level] != 2) {
				levelData.levelState [level] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 1), 1);
			}
			if (levelData.levelState [level + 1] != 2) {
				levelData.levelState [level + 1] = 1;
				PlayerPrefs.SetInt ("Level_" + (level + 2), 1);
			}
			//进入通关状态
			isGuoguan = true;
			//激活下一关按钮
			power.SetActive (true);
			earth.SetActive (true);
			//销毁游戏物体
			Destroy (tiles);
			//开启通关触屏兼容
			green.GetComponent<CircleCollider2D> ().enabled = true;
		}
		//兼容Android物理按键
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Mirrors setButton without the click sound. Both copies must be changed together to
			// keep menu, gear and banner states in step.
			if (!isSet) {//如果设置状态栏未开启
				isSet = true;
				//设置栏弹出
				iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
				//齿轮按钮旋转
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
				//显示admob banner广告
				admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;
				//设置栏收回
				iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
				//齿轮按钮旋转
				iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
				//移除admob banner广告
				admob.Admob.Instance ().removeBanner ();
			}
		}
	}

	//设置按钮
	public void setButton(){
		// Public so a UI button can call it. It toggles isSet and moves the menu over one second,
		// in to the origin or out to -width/50, rotating the gear to 90 or -90 degrees.
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		if (!isSet) {//如果设置状态栏未开启
			isSet = true;
			//设置栏弹出
			iTween.MoveTo (menu, new Vector3 (0f, 0f, 0f), 1f);
			//齿轮按钮旋转
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, 90f), 1f);
			//显示admob banner广告
			admob.Admob.Instance ().showBannerRelative (admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {//如果设置状态栏开启
			isSet = false;
			//设置栏收回
			iTween.MoveTo (menu, new Vector3 (-width / 50f, 0f, 0f), 1f);
			//齿轮按钮旋转
			iTween.RotateTo (set_button, new Vector3 (0f, 0f, -90f), 1f);
			//移除admob banner广告
			admob.Admob.Instance ().removeBanner ();
		}
	}

	//菜单按钮
	public void menuButton(int num){
		// num selects 1 restart, 2 skip to the next level, 3 return to the menu. Any other value
		// only plays the sound and hides the banner.
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		switch (num) {
		case 1://重新开始
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
			StartCoroutine (wait (1));
			break;
		case 2://跳过
			// levelState[level] is the next level: index 38 pairs with Level_39. A 0 there shows
			// the notice text for one second instead of switching scenes.
			if (levelData.levelState [level] == 0) {//若遇到未解决地图则提示
				text.enabled = true;
				StartCoroutine (wait2 (1));
			} else {//若下一关地图有效则切换
				iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
				StartCoroutine (wait (2));
			}
			break;
		case 3://退出游戏
			iTween.MoveTo (transition, new Vector3 (0, 0, 0), 1f);
			StartCoroutine (wait (3));
			break;
		}
		 //移除admob banner广告
		admob.Admob.Instance ().removeBanner ();
	}

	//矩阵砖块按钮
	public void tileKey(int num){
		// The sound plays on every call, even when the tile cannot move.
		transform.GetComponent<AudioSource> ().clip = ac [1];
		transform.GetComponent<AudioSource> ().Play ();
		// Only 0–14 are movable tiles; 15 is the blank and falls through to default with no move.
		switch (num) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
			// Values in currentMap are unique, so exactly one cell matches num and mapX, mapY end
			// on it.
			for (byte i = 0; i < 4; i++) {
				for (byte j = 0; j < 4; j++) {
					if (currentMap [i, j] == num) {//遍历，找到num指定的砖块
						//设置此砖块的位置
						mapX = i; mapY = j;
					}
				}
			}
			//相邻空位判断
			if (mapX - 1 > -1 && currentMap [mapX - 1, mapY] == 15) {
				temp = currentMap [mapX, mapY];
				currentMap [mapX, mapY] = currentMap [mapX - 1, mapY];
				currentMap [mapX - 1, mapY] = (byte)temp;
				//数组位置替换
				bt = butts [cellIndex (mapX, mapY)];
				butts [cellIndex (mapX, mapY)] = butts [cellIndex(mapX - 1, mapY)];
				butts [cellIndex (mapX - 1, mapY)] = bt;
				//游戏物体位置替换
				wp = butts [cellIndex (mapX, mapY)].transform.position;
				butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX - 1, mapY)].transform.position;
				butts [cellIndex (mapX - 1, mapY)].transform.position = wp;
			} else if (mapX + 1 < 4 && currentMap [mapX + 1, mapY] == 15) {
				temp = currentMap [mapX, mapY];
				currentMap [mapX, mapY] = currentMap [mapX + 1, mapY];
				currentMap [mapX + 1, mapY] = (byte)temp;
				//数组位置替换
				bt = butts [cellIndex (mapX, mapY)];
				butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX + 1, mapY)];
				butts [cellIndex (mapX + 1, mapY)] = bt;
				//游戏物体位置替换
				wp = butts [cellIndex (mapX, mapY)].transform.position;
				butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX + 1, mapY)].transform.position;
				butts [cellIndex (mapX + 1, mapY)].transform.position = wp;
			} else if (mapY - 1 > -1 && currentMap [mapX, mapY - 1] == 15) {
				temp = currentMap [mapX, mapY];
				currentMap [mapX, mapY] = currentMap [mapX, mapY - 1];
				currentMap [mapX, mapY - 1] = (byte)temp;
				//数组位置替换
				bt = butts [cellIndex (mapX, mapY)];
				butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY - 1)];
				butts [cellIndex (mapX, mapY - 1)] = bt;
				//游戏物体位置替换
				wp = butts [cellIndex (mapX, mapY)].transform.position;
				butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY - 1)].transform.position;
				butts [cellIndex (mapX, mapY - 1)].transform.position = wp;
			} else if (mapY + 1 < 4 && currentMap [mapX, mapY + 1] == 15) {
				temp = currentMap [mapX, mapY];
				currentMap [mapX, mapY] = currentMap [mapX, mapY + 1];
				currentMap [mapX, mapY + 1] = (byte)temp;
				//数组位置替换
				bt = butts [cellIndex (mapX, mapY)];
				butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY + 1)];
				butts [cellIndex (mapX, mapY + 1)] = bt;
				//游戏物体位置替换
				wp = butts [cellIndex (mapX, mapY)].transform.position;
				butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY + 1)].transform.position;
				butts [cellIndex (mapX, mapY + 1)].transform.position = wp;
			}
			break;
		default:
			break;
		}
	}

	//初始化地图
	void setMap(byte[,] map){
		// Starts at (3,3), where the blank sits in the solved grid; from here mapX, mapY follow
		// the blank.
		mapX = 3; mapY = 3;
		// 50 moves. Each case lists all four directions in its own preference order, and every
		// cell has at least one neighbour, so each iteration moves the blank exactly once. From
		// (3,3), r=1 moves up to (2,3); r=2 cannot go down, so it moves left to (3,2).
		for (byte i = 0; i < 50; i++) {
			// Random.Range with int bounds excludes the upper bound, so r is 1 to 4.
			int r = Random.Range (1, 5);
			switch (r) {
			case 1:
				if (mapX - 1 > -1) {
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX - 1, mapY];
					map [mapX - 1, mapY] = (byte)temp;
					// Swap the buttons in the cell-indexed array as well as their world positions,
					// so butts[cellIndex(x,y)] stays the button shown at cell (x,y).
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex(mapX - 1, mapY)];
					butts [cellIndex (mapX - 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX - 1, mapY)].transform.position;
					butts [cellIndex (mapX - 1, mapY)].transform.position = wp;
					// Decremented after the swap because the blank now sits one row up.
					mapX--;
				}
				else if (mapY + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY + 1];
					map [mapX, mapY + 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY + 1)];
					butts [cellIndex (mapX, mapY + 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY + 1)].transform.position;
					butts [cellIndex (mapX, mapY + 1)].transform.position = wp;
					mapY++;
				}
				else if(mapX + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX + 1, mapY];
					map [mapX + 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX + 1, mapY)];
					butts [cellIndex (mapX + 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX + 1, mapY)].transform.position;
					butts [cellIndex (mapX + 1, mapY)].transform.position = wp;
					mapX++;
				}
				else if(mapY - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY - 1];
					map [mapX, mapY - 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY - 1)];
					butts [cellIndex (mapX, mapY - 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY - 1)].transform.position;
					butts [cellIndex (mapX, mapY - 1)].transform.position = wp;
					mapY--;
				}
				break;
			case 2:
				if (mapX + 1 < 4) {
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX + 1, mapY];
					map [mapX + 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX + 1, mapY)];
					butts [cellIndex (mapX + 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX + 1, mapY)].transform.position;
					butts [cellIndex (mapX + 1, mapY)].transform.position = wp;
					mapX++;
				}
				else if(mapY - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY - 1];
					map [mapX, mapY - 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY - 1)];
					butts [cellIndex (mapX, mapY - 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY - 1)].transform.position;
					butts [cellIndex (mapX, mapY - 1)].transform.position = wp;
					mapY--;
				}
				else if(mapX - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX - 1, mapY];
					map [mapX - 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX - 1, mapY)];
					butts [cellIndex (mapX - 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX - 1, mapY)].transform.position;
					butts [cellIndex (mapX - 1, mapY)].transform.position = wp;
					mapX--;
				}
				else if (mapY + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY + 1];
					map [mapX, mapY + 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY + 1)];
					butts [cellIndex (mapX, mapY + 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY + 1)].transform.position;
					butts [cellIndex (mapX, mapY + 1)].transform.position = wp;
					mapY++;
				}
				break;
			case 3:
				if (mapY - 1 > -1) {
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY - 1];
					map [mapX, mapY - 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY - 1)];
					butts [cellIndex (mapX, mapY - 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY - 1)].transform.position;
					butts [cellIndex (mapX, mapY - 1)].transform.position = wp;
					mapY--;
				}
				else if(mapX - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX - 1, mapY];
					map [mapX - 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX - 1, mapY)];
					butts [cellIndex (mapX - 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX - 1, mapY)].transform.position;
					butts [cellIndex (mapX - 1, mapY)].transform.position = wp;
					mapX--;
				}
				else if (mapY + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY + 1];
					map [mapX, mapY + 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY + 1)];
					butts [cellIndex (mapX, mapY + 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY + 1)].transform.position;
					butts [cellIndex (mapX, mapY + 1)].transform.position = wp;
					mapY++;
				}
				else if(mapX + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX + 1, mapY];
					map [mapX + 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX + 1, mapY)];
					butts [cellIndex (mapX + 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX + 1, mapY)].transform.position;
					butts [cellIndex (mapX + 1, mapY)].transform.position = wp;
					mapX++;
				}
				break;
			case 4:
				if (mapY + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY + 1];
					map [mapX, mapY + 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY + 1)];
					butts [cellIndex (mapX, mapY + 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY + 1)].transform.position;
					butts [cellIndex (mapX, mapY + 1)].transform.position = wp;
					mapY++;
				}
				else if(mapX + 1 < 4){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX + 1, mapY];
					map [mapX + 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX + 1, mapY)];
					butts [cellIndex (mapX + 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX + 1, mapY)].transform.position;
					butts [cellIndex (mapX + 1, mapY)].transform.position = wp;
					mapX++;
				}
				else if(mapX - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX - 1, mapY];
					map [mapX - 1, mapY] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX - 1, mapY)];
					butts [cellIndex (mapX - 1, mapY)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX - 1, mapY)].transform.position;
					butts [cellIndex (mapX - 1, mapY)].transform.position = wp;
					mapX--;
				}
				else if(mapY - 1 > -1){
					temp = map [mapX, mapY];
					map [mapX, mapY] = map [mapX, mapY - 1];
					map [mapX, mapY - 1] = (byte)temp;
					bt = butts [cellIndex (mapX, mapY)];
					butts [cellIndex (mapX, mapY)] = butts [cellIndex (mapX, mapY - 1)];
					butts [cellIndex (mapX, mapY - 1)] = bt;
					//游戏物体位置替换
					wp = butts [cellIndex (mapX, mapY)].transform.position;
					butts [cellIndex (mapX, mapY)].transform.position = butts [cellIndex (mapX, mapY - 1)].transform.position;
					butts [cellIndex (mapX, mapY - 1)].transform.position = wp;
					mapY--;
				}
				break;
			}
		}
		// Copies the shuffled grid into currentMap, so currentMap holds the result whichever array
		// was passed in.
		for (byte i = 0; i < 4; i++) {
			for (byte j = 0; j < 4; j++) {
				currentMap [i, j] = map [i, j];
			}
		}
	}

	//矩阵差值转换为一维数组下标
	int cellIndex(int a, int b){
		// Row-major index: cell (2,3) gives 2*4+3 = 11. Inputs 0–3 give indices 0–15.
		return a * 4 + b;
	}

	//检查是否地图排列正确
	bool check(){
		// Returns false at the end of the first row with a mismatch, and true only if all 16 cells
		// match.
		for (byte i = 0; i < 4; i++) {
			for (byte j = 0; j < 4; j++) {
				//若当前与初始矩阵不同则置标志位
				if (originalMap [i, j] != currentMap [i, j]) {
					flag = 1;
				}
			}
			//当前行排列错误则返回
			if (flag == 1) {
				// Reset before returning so the next call starts with flag 0.
				flag = 0;
				return false;
			}
		}
		//未发现标志位则返回真
		return true;
	}

	//延时
	IEnumerator wait(int num){
		//播放过场音效
		transform.GetComponent<AudioSource> ().clip = ac [0];
		// The transition sound starts first, and the one-second pause lets it and the transition
		// move play before the scene is replaced.
		transform.GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1://重新开始
			// Application.LoadLevel loads a scene by name; level scenes are named "level_" plus
			// the number.
			Application.LoadLevel ("level_" + level);
			break;
		case 2://下一关
			Application.LoadLevel ("level_" + (level + 1));
			break;
		case 3://退出游戏
			Application.LoadLevel ("menu");
			break;
		case 4://移除banner广告
			// Adds 7 seconds to the first, so the banner from Start stays about 8 seconds. isSet
			// is read only now because the menu may have been opened during the wait.
			yield return new WaitForSeconds (7f);
			if (!isSet) admob.Admob.Instance ().removeBanner (); 
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the notice text one second after menuButton shows it; other num values only wait.
	/// </summary>
	IEnumerator wait2(int num){
		yield return new WaitForSeconds (1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		default:
			break;
		}
	}

}
