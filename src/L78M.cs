/*
 * Runs one level screen, won by pressing the settings button ten times. Start scales the camera,
 * background, transition cover and settings menu to the screen, shows a banner and preloads an
 * interstitial. setButton counts presses. When the menu is closed, Update saves progress to
 * levelData and PlayerPrefs and marks the level cleared. After that, a single touch on the green
 * ball shows the interstitial if it is ready and loads the next level through wait, which plays
 * the transition sound and changes scene one second after the cover slides back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L78M : MonoBehaviour {

    // 窗口高度
    private float height;
    // 窗口宽度
    private float width;
    // 关卡编号
    private byte level;
    // 设置菜单
    public GameObject menuBack;
    public GameObject menu;
    // 设置菜单移动的限定区域
    public GameObject UIbar;
    // 设置菜单的打开、关闭按钮
    public GameObject set_button;
    // 转场动画
    public GameObject transition;
    // 主相机
    public Camera mainCamera;
    // 进入下一关的绿色圆球
    public GameObject green;
    // 下一关未解锁时弹出的提示
    public Text text;
    // 记录点击次数
    private byte count = 0;
    // 音效
    public AudioClip[] ac = new AudioClip[3];
    // 背景图片
    public GameObject backGround;
    // 设置菜单是否已打开
    private bool isSet;
    // 是否已经通关
    private bool isGuoguan = false;
    // 鼠标点击后转换的世界坐标
    private Vector3 wp;
    // 点击的二维坐标
    private Vector2 touchPos;

    /// <summary>
    /// Cached ad singleton. Start fills it and Update uses it when the green ball is touched, so
    /// Start must run first.
    /// </summary>
    private admob.Admob ad;
    // 初始化
    void Start() {
        level = 78;
        // 适配不同分辨率
        height = Screen.height;
        width = Screen.width;
        // Orthographic size is half the visible height in world units, so a 640-pixel-high screen
        // gives 3.2.
        mainCamera.orthographicSize = height * 0.005f;
        // Scales from a 384×640 reference, so on a 768×1280 screen the background is drawn at 2×2.
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        // Slides the transition cover to the right over two seconds, uncovering the level. Moving
        // it back to x=0 covers the screen again before a scene load.
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        // Parks the menu off-screen to the left. Opening moves it to 0 and closing returns it
        // here.
        menu.transform.position = new Vector3(-width / 50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        // 运行广告
        admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        // Case 4 removes the start-up banner about eight seconds later (1 s plus 7 s), unless the
        // menu is open at that moment.
        StartCoroutine(wait(4));
        ad = admob.Admob.Instance();
        // Loads the interstitial ahead of time so it can be shown at once when the green ball is
        // touched.
        if (!ad.isInterstitialReady()) {
            ad.loadInterstitial();
        }
    }

    // 每帧运行
    void Update() {
        // 设置菜单打开时，只响应Esc键
        if (isSet) {
        }
        else if (isGuoguan) {
            // Only a single-finger touch is handled; two or more touches are ignored.
            if (Input.touchCount == 1) {
                // 鼠标点击后转换的世界坐标
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // 点击的二维坐标
                touchPos = new Vector2(wp.x, wp.y);
                // 点击绿色圆球，进入下一关
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    // Disabling the collider makes later frames miss the ball, so the ad and the
                    // transition start only once.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    // 显示广告
                    if (ad.isInterstitialReady()) {
                        ad.showInterstitial();
                    }
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        }
        // 点击设置按钮10次后，通关
        else if (count == 10) {
            // 播放通关音效
            transform.GetComponent<AudioSource>().clip = ac[2];
            // count changes only in setButton. Starting from a closed menu, odd presses open it
            // and even presses close it, so after the tenth press isSet is false and this branch
            // runs on the next frame. Setting isGuoguan keeps it from running again.
            transform.GetComponent<AudioSource>().Play();
            // 设置已解锁
            if (levelData.levelState[level - 1] != 2) {
                levelData.levelState[level - 1] = 2;
                PlayerPrefs.SetInt("Level_" + level, 2);
            }
            // Indexes 78 and 79 are the next two levels, saved under "Level_79" and "Level_80".
            // They get 1 unless they are already 2, so a cleared level is never set back.
            if (levelData.levelState[level] != 2) {
                levelData.levelState[level] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 1), 1);
            }
            if (levelData.levelState[level + 1] != 2) {
                levelData.levelState[level + 1] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 2), 1);
            }
            // 设置已通关
            isGuoguan = true;
            green.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }

        // 按Esc键，打开或关闭设置菜单
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // 打开设置菜单
            if (!isSet) {
                // 设置已打开
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                // 显示广告
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
            }
            // 关闭设置菜单
            else {
                // 设置已关闭
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                // 隐藏广告
                admob.Admob.Instance().removeBanner();
            }
        }
    }

    // 设置按钮响应事件
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        // Every press counts, whether it opens or closes the menu.
        count += 1;
        // 打开设置菜单
        if (!isSet) {
            // 设置已打开
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            // 显示广告
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        }
        // 关闭设置菜单
        else {
            // 设置已关闭
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            // 隐藏广告
            admob.Admob.Instance().removeBanner();
        }
    }
    // 菜单按钮响应事件
    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case 1:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
            case 2:
                // A 0 at index 78 means the next level is locked. The hint text then shows for one
                // second through wait2, and no scene loads.
                if (levelData.levelState[level] == 0) {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
                }
                else {
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(num));
                }
                break;
            case 3:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
        }
        // 隐藏广告
        admob.Admob.Instance().removeBanner();
    }

    // 协程，延迟操作
    IEnumerator wait(int num) {
		// 播放转场音效
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        // The one-second delay matches the one-second MoveTo that brings the cover back, so the
        // scene changes once the screen is covered.
        yield return new WaitForSeconds(1);
        switch (num) {
            // 进入当前关卡
            case 1:
                // Builds "level_78"; case 2 builds "level_79".
                Application.LoadLevel("level_" + level);
                break;
            // 进入下一关卡
            case 2:
                Application.LoadLevel("level_" + (level + 1));
                break;
            // 返回游戏菜单
            case 3:
                Application.LoadLevel("menu");
                break;
            // 隐藏广告
            case 4:
                yield return new WaitForSeconds(7);
                if (!isSet) admob.Admob.Instance().removeBanner();
                break;
        }
    }
    // 协程，延迟操作
    IEnumerator wait2(int num) {
        // Always waits one second first; only case 1 then hides the hint text.
        yield return new WaitForSeconds(1);
        switch (num) {
            case 1:
                text.enabled = false;
                break;
        }
    }
}
