/*
 * Runs a level won by pressing the arrow buttons in an unbroken run of eight around a ring of
 * keys. arrowKey tracks the run in count, number and state. When the settings menu is closed and
 * count reaches 8, Update saves progress to levelData and PlayerPrefs and marks the level cleared.
 * After that, a single touch on the green ball loads the next level. Start scales the scene to the
 * screen and shows a banner. setButton and Escape toggle the settings menu, and menuButton with
 * the wait coroutines handles restart, next level and return to menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class L79M : MonoBehaviour {

    // 关卡编号
    private byte level;
    // 连续正确碰撞次数
    private byte count = 0;
    // 数字键的编号
    private int number;
    // 碰撞状态
    private int state = 0;
    // 窗口高度
    private float height;
    // 窗口宽度
    private float width;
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
    void Start() {
        level = 79;
        // 适配不同分辨率
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height * 0.005f;
        // This background uses a 267×400 reference, unlike the 384×640 reference used for the
        // transition cover.
        backGround.transform.localScale = new Vector3(width / 267, height / 400, 1);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        // 运行广告
        admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        // Removes the start-up banner after about eight seconds unless the menu is open at that
        // moment.
        StartCoroutine(wait(4));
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
                    // Disabling the collider means the ball touch is handled only once.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        }
        // 正确碰撞8次后，通关
        else if (count == 8) {
            // 播放通关音效
            transform.GetComponent<AudioSource>().clip = ac[2];
            // This is reached when count is 8. Setting isGuoguan below keeps it from repeating.
            transform.GetComponent<AudioSource>().Play();
            // 设置已解锁
            if (levelData.levelState[level - 1] != 2) {
                // Index 78 is this level, saved under "Level_79". Indexes 79 and 80 unlock
                // "Level_80" and "Level_81" without lowering ones already at 2.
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
            green.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        // 按Esc键，打开或关闭设置菜单
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // 打开设置菜单
            if (!isSet) {
                // 设置已打开
                isSet = true;
                // Same toggle as setButton.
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
        // Here the settings button has no effect on count.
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

    // 上下左右按钮响应事件
    public void arrowKey(int num) {
        // 播放按键音效
        transform.GetComponent<AudioSource>().clip = ac[1];
        // count is the length of the current run. While state is 0, a run must begin at key 0, so
        // count also names the next expected key: pressing 0, 1, ..., 7 reaches 8.
        transform.GetComponent<AudioSource>().Play();
        // 第一次按键
        if (state == 0) {
            // 如果输入的按键顺序正确
            if (count == num)
                count += 1;
            else {
                // The first wrong key switches to state 1 permanently and starts a new run of
                // length 1 at that key, which is stored in number.
                state = 1;
                count = 1;
                number = num;
            }
        }
        // 第二次按键
        else {
            // 一圈开始转圈
            if (num - number < 0) {
                // This branch wraps around eight keys. With number 3 and count 5 (after 3, 4, 5,
                // 6, 7), key 0 gives 0+8-3=5 and extends the run. Keys 1 and 2 then follow the
                // same way, reaching count 8.
                if (num + 8 - number == count)
                    count += 1;
                else {
                    count = 1;
                    number = num;
                }
            }
            // 正常转圈
            else if (count == num - number)
                count += 1;
            else {
                // A mismatch restarts the run at this key instead of clearing it. Pressing the
                // start key again also lands here, because a difference of 0 never equals count,
                // which is at least 1.
                count = 1;
                number = num;
            }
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
                // Index 79 is the next level; 0 means it is locked, so only the hint is shown.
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
        // Does nothing for values other than 1. For 1, the hint text is hidden after one second.
        switch (num) {
            // 隐藏文字
            case 1:
                yield return new WaitForSeconds(1);
                text.enabled = false;
                break;
        }
    }
}
