/*
 * Runs a level won when all eight ring circles are green at the same time. Each circle's L80_c
 * script turns it green while an object named ic1 to ic8 overlaps it and red when that object
 * leaves. While the menu is closed, Update polls check every frame. On success, it saves progress,
 * marks the level cleared and activates power. After that, touching the green ball shows the
 * preloaded interstitial if it is ready and loads the next level. Start scales the scene and shows
 * a banner; the menu toggle and wait coroutines work the same way as on the other level screens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L80M : MonoBehaviour {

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
    // 主相机
    public Camera mainCamera;
    // 关卡转场的黑色背景
    public GameObject transition;
    // 播放的音效
    public AudioClip[] ac = new AudioClip[3];
    // 进入下一关的绿色圆球
    public GameObject green;
    // 下一关未解锁时弹出的提示
    public Text text;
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
    // 电流图片
    public GameObject power;
    // 大黑圆球
    public GameObject qe;
    // 8个彩色圆圈
    public GameObject[] circles;

    /// <summary>
    /// Cached ad singleton set in Start and read in Update, so Start must run first.
    /// </summary>
    private admob.Admob ad;
    void Start() {
        level = 80;
        // 适配不同分辨率
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        // 运行广告
        admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));
        ad = admob.Admob.Instance();
        // Preloads the interstitial so it can be shown when the green ball is touched.
        if (!ad.isInterstitialReady()) {
            ad.loadInterstitial();
        }
    }

    void Update() {
        // 设置菜单打开时，只响应Esc键
        if (isSet) {
        }
        else if (isGuoguan) {
            if (Input.touchCount == 1) {
                // 鼠标点击后转换的世界坐标
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // 点击的二维坐标
                touchPos = new Vector2(wp.x, wp.y);
                // 点击绿色圆球，进入下一关
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    // Disabling the collider means the ad and the transition start only once.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    if (ad.isInterstitialReady()) {
                        ad.showInterstitial();
                    }
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        }
        // 黑球与8个圆圈正确碰撞后，通关
        else if (check()) {
            // 播放通关音效
            transform.GetComponent<AudioSource>().clip = ac[2];
            transform.GetComponent<AudioSource>().Play();
            // 设置已解锁
            if (levelData.levelState[level - 1] != 2) {
                // Index 79 is this level ("Level_80"). The next two blocks unlock "Level_81" and
                // "Level_82" unless they are already cleared.
                levelData.levelState[level - 1] = 2;
                PlayerPrefs.SetInt("Level_" + level, 2);
            }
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
            // The power image appears only once the level is cleared.
            power.SetActive(true);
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

    // 判断是否通关
    private bool check() {
        // Needs at least eight entries in circles. A circle fails only if its green channel is
        // exactly 0. Red Color32(255,0,0) from L80_c has g 0, while green Color32(0,255,0)
        // converts to g 1. The first failing circle returns false at once.
        for (byte i = 0; i < 8; i++) {
            if (circles[i].GetComponent<SpriteRenderer>().color.g == 0)
                return false;
        }
        return true;
    }
    // 设置按钮响应事件
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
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
                // Index 80 is the next level; 0 means it is locked.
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
        yield return new WaitForSeconds(1);
        switch (num) {
            // 进入当前关卡
            case 1:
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
            case 4:
                // Together with the first second, the banner goes away about eight seconds after
                // Start, unless the menu is open.
                yield return new WaitForSeconds(7);
                if (!isSet) admob.Admob.Instance().removeBanner();
                break;
        }
    }
    // 协程，延迟操作
    IEnumerator wait2(int num) {
        switch (num) {
            // 隐藏文字
            case 1:
                // Hides the hint one second after menuButton shows it.
                yield return new WaitForSeconds(1);
                text.enabled = false;
                break;
        }
    }
}
