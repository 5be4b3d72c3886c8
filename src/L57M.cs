/*
 * Runs level 57, where four arrows must each reach a screen edge. The left and up arrows move when
 * an accelerometer reading crosses a threshold in FixedUpdate, the right arrow is dragged by touch
 * in Update, and the down arrow slides out by itself once the other three are set. When all four
 * flags in states are 1, Update records progress and then waits for a tap on the green target.
 * isSet, toggled by the back key or setButton, pauses both update loops while the settings panel
 * is open.
 */
using UnityEngine;
using System.Collections;

public class L57M : MonoBehaviour {
	// 处理屏幕的自适应问题。
	private float height;	// 屏幕高度（像素）。
	private float width;	// 屏幕宽度（像素）。
	private byte level;		// 当前关卡。
	/// <summary>
	/// Index 0..3 is up, down, left, right, matching arrows. Only the right arrow's flag can go
	/// back to 0, when it is dragged out of place.
	/// </summary>
	private byte[] states = new byte[4] { 0, 0, 0, 0 };	// states记录上、下、左、右四个箭头是否已被触发。
	private bool isSet;		// 判断是否按下了设置界面按钮。
	private bool isGuoguan;
	
	// 触摸点的世界坐标与加速度计读数。
	private Vector3 wp;
	private Vector3 wp2;
	/// <summary>
	/// Set when a touch lands on the right arrow's collider and cleared when that touch ends, so
	/// the arrow keeps following the finger after it slides off.
	/// </summary>
	private bool isLock;
	public Camera mainCamera;				// unity世界的摄像机。

	public GameObject backGround;			// 场景背景。
	public GameObject transition;			// 场景跳转动画。
	public GameObject green;				// 目标区域。
	public GameObject[] arrows;				// 上、下、左、右四个方向的箭头。
	public GameObject menuBack;				// 设置界面的背景。
	public GameObject menu;					// 设置界面。
	public GameObject UIbar;				// 设置界面的UI横条。
	public GameObject set_button;			// 设置界面开关按钮。
	private Vector2 touchPos;
	public AudioClip[] ac = new AudioClip[3];
	public UnityEngine.UI.Text text;
	private Vector3 touchMove;

	/// <summary>
	/// Physics2D.gravity is a global setting, so zero gravity stays in force for later scenes
	/// unless they change it.
	/// </summary>
	void Awake() {
		// 关闭重力。
		Physics2D.gravity = new Vector2(0f, 0f);
	}

	// Use this for initialization
	void Start () {
		level = 57;
		height = Screen.height;
		// With orthographicSize = height*0.005 the view covers 0.01 world units per pixel, so half
		// the width is width*0.005. For a 1080x1920 screen the view spans x ±5.4 and y ±9.6, and
		// the arrow targets below are measured from those edges.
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

		// 初始化banner广告。
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		// wait(4) removes this banner eight seconds later, unless the settings panel is open then.
		admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
		
		//开始广告，广告显示8秒后关闭。
		StartCoroutine(wait(4));
	}
	
	// Update is called once per frame
	void Update () {
		if (isGuoguan && !isSet) {
			// 过关后点击目标区域进入下一关。
			if (Input.touchCount==1) {
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch (0).position);
				touchPos = new Vector2(wp.x, wp.y);
				if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					// 禁用碰撞体，防止重复触发。
					green.GetComponent<CircleCollider2D>().enabled = false;
					// 移动前景，进入下一关。
					iTween.MoveTo(transition, new Vector3(0, 0, 0), 1f);
					StartCoroutine(wait(2));
				}
			}
		} else if (!isSet) {
			// This check comes before the three-arrow case, so the frame after the down arrow sets
			// states[1] completes the level.
			if (states[0]==1 && states[1]==1 && states[2]==1 && states[3]==1) {
				// 四个箭头都被触发，播放过关音效并解锁后续关卡。
				GetComponent<AudioSource>().clip = ac[2];
				GetComponent<AudioSource>().Play();

				// levelState is 0-based while the PlayerPrefs keys start at 1. For level 57, index
				// 56 and Level_57 become 2, and indices 57 and 58 (Level_58, Level_59) become 1
				// unless already 2, so a finished level is never downgraded.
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
				
				isGuoguan = true;
				green.GetComponent<SpriteRenderer>().sortingOrder = 0;
			} else if (states[0]==1 && states[2]==1 && states[3]==1) {
				// 上、左、右箭头已被触发，下箭头移到底部。
				iTween.MoveTo(arrows[1], new Vector3(arrows[1].transform.position.x, -height*0.005f+1.85f, arrows[1].transform.position.z), 1f);
				// The flag is set without waiting for the one-second move. The target is 1.85
				// above the bottom edge, for example -7.75 on a 1920-pixel-high screen.
				states[1] = 1;
			} else if (Input.touchCount==1) {
				// 拖动右箭头的交互。
				wp = Camera.main.ScreenToWorldPoint(Input.GetTouch (0).position);
				touchPos = new Vector2(wp.x, wp.y);
				if (!isLock && arrows[3].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
					isLock = true;
				}
				if (isLock) {
					arrows[3].transform.position = new Vector3(touchPos.x, arrows[3].transform.position.y, arrows[3].transform.position.z);
					// Placed when x is within 0.05 of 0.64 inside the right edge; for width 1080
					// that is 4.76, so x from 4.71 to 4.81.
					if (Mathf.Abs(arrows[3].transform.position.x-width*0.005f+0.64f) < 0.05) {
						states[3] = 1;
					} else {
						states[3] = 0;
					}
				}
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					isLock = false;
				}
			}
		}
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
	
	void FixedUpdate () {
		if (isSet)
			return;
		// 若尚未过关。
		if (!isGuoguan) {
			wp2 = Vector2.zero;
			wp2.x = Input.acceleration.x;
			wp2.y = Input.acceleration.y;
			// 左箭头的交互。
			if (wp2.x <= -0.95) {
				// Input.acceleration is in units of g. MoveTo is called again on every physics
				// step while x stays at or below -0.95, sending the arrow 0.64 inside the left
				// edge.
				iTween.MoveTo(arrows[2], new Vector3(-width*0.005f+0.64f, arrows[2].transform.position.y, arrows[2].transform.position.z), 1f);
				states[2] = 1;
			} 
			// 上箭头的交互。
			if (wp2.y >= 2) {
				// A y reading of 2 needs more than resting gravity; the arrow goes 0.64 below the
				// top edge.
				iTween.MoveTo(arrows[0], new Vector3(arrows[0].transform.position.x, height*0.005f-0.64f, arrows[0].transform.position.z), 1f);
				states[0] = 1;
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
			// levelState[level] is level 58's entry. At 0 it is locked, so the text shows for one
			// second instead of loading.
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
	
	// 协程方法：延时处理。
	IEnumerator wait(int num) {
		GetComponent<AudioSource>().clip = ac[0];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		switch (num) {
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
			// Together with the first wait this makes 8 seconds. The banner is kept if the
			// settings panel, which shows it, is open.
			yield return new WaitForSeconds(7);
			if (!isSet) admob.Admob.Instance().removeBanner();
			break;
		default:
			break;
		}
	}
	IEnumerator wait2(int num) {
		yield return new WaitForSeconds(1);
		switch (num) {
		case 1:
			text.enabled = false;
			break;
		default:
			break;
		}
	}
}
