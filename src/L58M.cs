/*
 * Runs level 58, a 4x4 grid of image tiles in which one hidden tile is the answer. setMap shuffles
 * the tiles' colours and takes the tile with full green as the answer, stored as row mapX and
 * column mapY. greenKey, given a tile index 0..15, either passes the level or briefly shows the
 * tapped row and column as a hint, and every fourth tap before passing moves the answer. Once
 * passed, tapping the answer again shows a preloaded interstitial if it is ready and loads level
 * 59.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L58M : MonoBehaviour {
	// 处理屏幕的自适应问题。
	private float height;	// 屏幕高度（像素）。
	private float width;	// 屏幕宽度（像素）。
	private byte level;	// 当前关卡。
	/// <summary>
	/// Only setMap writes this, and it keeps its old value if no tile has green 1.
	/// </summary>
	private byte flag;		// 表示正确图块的索引。
	/// <summary>
	/// Reset only by the every-fourth-tap reshuffle.
	/// </summary>
	private byte count;		// 表示点击图块的次数。
	private int mapX;		// 表示正确图块的横坐标。
	private int mapY;		// 表示正确图块的纵坐标。
	private int curMapX;	// 表示当前图块的横坐标。
	private int curMapY;	// 表示当前图块的纵坐标。
	private bool isSet;		// 判断是否按下了设置界面按钮。
	private bool isGuoguan;	// 是否过关。
	private Vector3 wp;
	private Vector2 touchPos;
	/// <summary>
	/// Scratch value that setMap uses to swap colours.
	/// </summary>
	private Color color;
	admob.Admob ad;
	public Camera mainCamera;			// unity世界的摄像机。
	public GameObject backGround;		// 场景背景。
	public GameObject transition;		// 场景跳转动画。
	public Image[] greens;				// 图像块。
	public GameObject menuBack;			// 设置界面的背景。
	public GameObject menu;				// 设置界面。
	public GameObject UIbar;			// 设置界面的UI横条。
	public GameObject set_button;		// 设置界面开关按钮。
	public AudioClip[] ac = new AudioClip[3];
	public Text text;

	// Use this for initialization
	void Start () {
		level = 58;
		height = Screen.height;
		width = Screen.width;
		
		// 设置摄像机的视图长度，像素与世界单位按0.005换算。
		mainCamera.orthographicSize = height*0.005f;
		
		// 调整背景图片的拉伸，使背景和屏幕的长宽一样。
		backGround.transform.localScale = new Vector3(width/384, height/640, 1);
		
		// 调整前景图片的长度，使其长度足够在场景移动出屏幕范围。
		transition.transform.localScale = new Vector3(width/350, height/640, 1);
		// 场景开始时使前景移动出屏幕。
		iTween.MoveTo(transition, new Vector3(width/80, 0, 0), 2f);
		
		// 调整设置界面背景的大小。
		menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width+200, height+200);
		
		// 初始化设置界面的位置。
		menu.transform.position = new Vector3(-width/50, 0, 0);
		
		// 调整设置界面的长度。
		UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width-30, 14);
		
		// 设置图块。
		setMap();
		
		// 初始化Banner广告。
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		
		// 开始广告，广告显示8秒后关闭。
		StartCoroutine(wait(4));
		
		// Cached for greenKey, which shows the interstitial on the tap that moves to the next
		// level.
		ad = admob.Admob.Instance();
		// 开始游戏前加载Interstitial广告，主要是为了过关时广告无延时显示。
		if (!ad.isInterstitialReady()) {
			ad.loadInterstitial();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// 按返回键打开设置界面，再次按关闭设置界面。
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!isSet) {
				isSet = true;
				iTween.MoveTo(menu, new Vector3(0, 0, 0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
				admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
			} else {
				isSet = false;	
				iTween.MoveTo(menu, new Vector3(-width/50, 0, 0), 1f);
				iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
				admob.Admob.Instance().removeBanner();
			}
		}
	}
	
	// 设置按钮的交互。
	public void setButton() {
		GetComponent<AudioSource>().clip = ac[1]; 
		GetComponent<AudioSource>().Play();
		if(!isSet) {
			isSet = true;
			iTween.MoveTo(menu, new Vector3(0, 0, 0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1f);
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		} else {
			isSet = false;
			iTween.MoveTo(menu, new Vector3(-width/50, 0, 0), 1f);
			iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1f);
			admob.Admob.Instance().removeBanner();
		}
	}
	
	// 下一关按钮、重玩按钮、返回按钮的交互。
	public void menuButton(int num) {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		switch (num) {
		case 1:
			// 移动上一层来实现场景切换。
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
			StartCoroutine(wait(num));
			break;
		case 2:
			// levelState[58] belongs to level 59; 0 means locked, so the text shows for one second
			// instead.
			if (levelData.levelState[level] == 0) {
				text.enabled = true;
				StartCoroutine(wait2(1));
			} else {
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(num));
			}
			break;
		case 3:
			iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
			StartCoroutine(wait(num));
			break;
		default:
			break;
		}
		admob.Admob.Instance().removeBanner();
	}
	
	// 图像块的交互。
	public void greenKey(int num) {
		GetComponent<AudioSource>().clip = ac[1];
		GetComponent<AudioSource>().Play();
		// curMapX和curMapY能解析出当前点击的图像块，即当前图像块的索引。
		curMapX = num / 4;
		curMapY = num % 4;
		if (!isGuoguan) {
			if (curMapX == mapX && curMapY == mapY) {
				// 关卡过关。
				isGuoguan = true;
				
				GetComponent<AudioSource>().clip = ac[2];
				GetComponent<AudioSource>().Play();
				
				// 过关后图像块点亮。
				if (levelData.levelState[level-1] != 2) {
					levelData.levelState[level-1] = 2;
					PlayerPrefs.SetInt("Level_"+level, 2);
				}
				if (levelData.levelState[level] != 2) {
					levelData.levelState[level] = 1;
					PlayerPrefs.SetInt("Level_"+(level+1), 1);
				}
				if (levelData.levelState[level+1] != 2) {
					levelData.levelState[level+1] = 1;
					PlayerPrefs.SetInt("Level_"+(level+2), 1);
				}
				greens[cellIndex(curMapX, curMapY)].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				greens[cellIndex(curMapX, curMapY)].GetComponent<Image>().enabled = true;
			} else {
				// 若点错，则显示所点图块的行和列，与答案同行或同列的一侧为白色，其余为红色。
				if (curMapX == mapX) {
					// Same row as the answer: that row is white and the tapped column red. The
					// loop paints the tapped tile white and then red, so it is reset to white
					// afterwards.
					for (byte i = 0; i < 4; i++) {
						greens[cellIndex(curMapX, i)].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
						greens[cellIndex(curMapX, i)].GetComponent<Image>().enabled = true;
						greens[cellIndex(i, curMapY)].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
						greens[cellIndex(i, curMapY)].GetComponent<Image>().enabled = true;
					}
					greens[cellIndex(curMapX, curMapY)].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				} else if (curMapY == mapY) {
					// Same column: the column is white and the row red, with the same reset of the
					// tapped tile.
					for (byte i = 0; i < 4; i++) {
						greens[cellIndex(i, curMapY)].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
						greens[cellIndex(i, curMapY)].GetComponent<Image>().enabled = true;
						greens[cellIndex(curMapX, i)].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
						greens[cellIndex(curMapX, i)].GetComponent<Image>().enabled = true;
					}
					greens[cellIndex(curMapX, curMapY)].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				} else {
					// Neither matches, so both lines are red.
					for (byte i = 0; i < 4; i++) {
						greens[cellIndex(curMapX, i)].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
						greens[cellIndex(curMapX, i)].GetComponent<Image>().enabled = true;
						greens[cellIndex(i, curMapY)].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
						greens[cellIndex(i, curMapY)].GetComponent<Image>().enabled = true;
					}
				}
				// After 0.5 s, wait2(2) hides every tile and paints the answer tile white so that
				// the next setMap can find it.
				StartCoroutine(wait2(2));
			}
		} else {
			// 过关后若再次点选正确的图像块，则进入下一关。
			if (curMapX == mapX && curMapY == mapY) {
				// The level changes whether or not an interstitial is shown.
				if (ad.isInterstitialReady()) {
					ad.showInterstitial();
				}
				iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
				StartCoroutine(wait(2));
			}
		}
		
		// count为4表示每点选了四次图像块，每四次重新打乱图像块，并设置答案。
		count++;
		// This is reached only on a wrong tap, because a correct tap sets isGuoguan first. So
		// wait2(2) from the same call runs at 0.5 s and whitens the answer tile before setMap runs
		// at 1 s and moves that white to a random tile.
		if (count == 4 && !isGuoguan) {
			count = 0;
			for (byte i = 0; i < greens.Length; i++) {
				greens[i].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				greens[i].GetComponent<Image>().enabled = true;
			}
			
			StartCoroutine(wait2(3));
		}
	}
	
	// 设置每关的图块。
	void setMap() {
		// Each of the 50 steps swaps tile 0's colour with a random tile's, and j may be 0.
		// Random.Range with ints excludes 16, so greens needs at least 16 entries.
		for (byte i = 0; i < 50; i++) {
			byte j = (byte)Random.Range(0, 16);
			color = greens[j].GetComponent<Image>().color;
			greens[j].GetComponent<Image>().color = greens[0].GetComponent<Image>().color;
			greens[0].GetComponent<Image>().color = color;
		}
		for (byte i = 0; i < greens.Length; i++) {
			// The answer is found by colour alone: the last tile with green 1 wins, such as the
			// white left by wait2(2). The red used elsewhere has green 0.
			if (greens[i].GetComponent<Image>().color.g == 1) {
				flag = i;
			}
		}
		// For example, flag 14 gives row 3, column 2.
		mapX = flag/4;
		mapY = flag%4;
	}
	
	// 根据横纵坐标返回图块的索引。
	int cellIndex(int a, int b) {
		// Row-major order, the inverse of num / 4 and num % 4: cellIndex(2, 1) = 9.
		return a*4 + b;
	}
	
	// 协程方法：延时处理。
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			// 重玩本关。
			Application.LoadLevel("level_"+level);
			break;
		case 2:
			// 下一关。
			Application.LoadLevel("level_"+(level+1));
			break;
		case 3:
			// 进入主菜单。
			Application.LoadLevel("menu");
			break;
		case 4:
			// This makes 8 seconds in all; the banner is kept if the settings panel is open.
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		default:
			break;
		}
	}
	IEnumerator wait2(int num) {
		switch (num) {
		case 1:
			yield return new WaitForSeconds(1);
			text.enabled = false;
			break;
		case 2:
			yield return new WaitForSeconds(0.5f);
			for (byte i = 0; i < greens.Length; i++) {
				greens[i].GetComponent<Image>().color = new Color32(255, 0, 0, 255);
				greens[i].GetComponent<Image>().enabled = false;
			}
			// The tiles are disabled, so this white is not visible; it only marks the answer for
			// setMap.
			greens[flag].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			break;
		case 3:
			yield return new WaitForSeconds(1);
			setMap();
			break;
		default:
			break;
		}
	}
}
