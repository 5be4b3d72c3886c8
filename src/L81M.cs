/*
 * Drives a level in which the player drags four thermometers up and down and types a code on a
 * keypad. Update checks its states in order: settings open, level finished, keypad solved, and
 * otherwise dragging. When L81_keyboard reports State 1, the level is stored as done, the next two
 * levels are unlocked, and a tap on the green object starts the scene change. The button handlers
 * and the Escape key share the wait coroutines, which play a sound, wait, and then load a scene or
 * remove the banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L81M : MonoBehaviour {
    private float height, width;
    private byte level;
    /// <summary>
    /// Index into wdj of the thermometer being dragged; it is valid only while isLock is true.
    /// </summary>
    private byte flag;
    /// <summary>
    /// 1 while the keypad is open, which blocks dragging; keyButton toggles it, and solving the
    /// code sets it back to 0.
    /// </summary>
    private byte state;
    /// <summary>
    /// True while the settings menu is open. Update then skips all game input except Escape.
    /// </summary>
    private bool isSet;
    /// <summary>
    /// Set on the frame the code is solved, so the unlock block runs only once and later frames
    /// wait for the tap on green.
    /// </summary>
    private bool isGuoguan;
    private bool isLock;
    private Vector3 wp;
    private Vector2 touchPos, touchMov;
    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject power;
    public GameObject green;
    public GameObject[] wdj;
    public GameObject numpad;
    public GameObject menuBack, menu, UIbar;
    public Button key_button;
    public GameObject set_button;
    public Text text;
    public AudioClip[] ac = new AudioClip[3];

    void Start() {
        level = 81;
        height = Screen.height;
        width = Screen.width;
        // The half-height in world units follows screen pixels: a 640-pixel-high screen gives 3.2.
        mainCamera.orthographicSize = height * 0.005f;
        // At 384×640 pixels both factors are 1, so the background stretches to fill other screen
        // sizes.
        backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1f);
        transition.transform.localScale = new Vector3(width / 350.0f, height / 640.0f, 1f);
        // Slides the transition cover off to the right at the start; moving it back to x = 0
        // covers the screen before a scene load.
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2.0f);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
        // Parks the menu off screen to the left; setButton and Escape slide it between here and x
        // = 0.
        menu.transform.position = new Vector3(-width / 50.0f, 0f, 0f);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30.0f, 14.0f);
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        // Starts the banner timer: wait plays ac[0], waits 1 s, then in case 4 waits 7 s more
        // before removing the banner.
        StartCoroutine(wait(4));
    }

    void Update() {
        if (isSet) {
            //如果设置打开，返回权利给设置面板
        } else if (isGuoguan) {
            //如果游戏已完成，显示右下角进入按钮
            if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                // OverlapPoint returns a single collider, so the tap counts only when green's
                // collider is the one it picks at that point; disabling that collider stops a
                // second tap from starting the change again.
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
                    StartCoroutine(wait(2));
                }
            }
        } else if (numpad.GetComponent<L81_keyboard>().State == 1) {
            //如果密码解开，打开后续关卡，进入完成标记
            transform.GetComponent<AudioSource>().clip = ac[2];
            transform.GetComponent<AudioSource>().Play();
            // levelState is zero-based while the PlayerPrefs keys count from 1, so index 80 pairs
            // with "Level_81". The state codes 2 and 1 are set here. The next two levels move to 1
            // unless they are already at 2.
            if (levelData.levelState[level - 1] != 2) {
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
            isGuoguan = true;
            // Puts the keypad flag back to 0, as solving the code closes the keypad without going
            // through keyButton.
            state = 0;
            power.SetActive(true);
            green.GetComponent<SpriteRenderer>().sortingOrder = 1;
        } else {
            //主游戏部分
            if (Input.touchCount == 1 && state == 0) {
                //点击事件，选取物理
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                // The first touch selects the thermometer under the finger; the moves and release
                // below run on the same frame, so a one-frame tap lets go of it.
                if (!isLock) {
                    // This expects wdj to hold at least four thermometers, each with a
                    // PolygonCollider2D.
                    for(byte i =0; i < 4; ++i) {
                        if (wdj[i].GetComponent<PolygonCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                            flag = i;
                            isLock = true;
                            break;
                        }
                    }
                }
                // Once the held item is at -1.6 or lower it only follows a touch above that line,
                // so it cannot be dragged further down.
                if (isLock && wdj[flag].transform.position.y > -1.6) {
                    wdj[flag].transform.position = new Vector3(wdj[flag].transform.position.x, touchPos.y, 0);
                } else if (isLock && wdj[flag].transform.position.y <= -1.6 && touchPos.y > -1.6) {
                    wdj[flag].transform.position = new Vector3(wdj[flag].transform.position.x, touchPos.y, 0);
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                    isLock = false;
                }
            }
        }
        //检测返回按钮
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Does the same toggle as setButton without the click sound, so the two stay in step
            // through the shared isSet flag.
            if (!isSet) {
                isSet = true;
                // The keypad button is disabled while the menu is open and enabled again when the
                // menu closes.
                key_button.interactable = false;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90f), 1.0f);
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
                key_button.interactable = true;
                iTween.MoveTo(menu, new Vector3(-width / 50.0f, 0, 0), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90f), 1.0f);
                Admob.Instance().removeBanner();
            }
        }
    }

    //设置按钮绑定方法
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            key_button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90f), 1.0f);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            key_button.interactable = true;
            iTween.MoveTo(menu, new Vector3(-width / 50.0f, 0, 0), 1.0f);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90f), 1.0f);
            Admob.Instance().removeBanner();
        }
    }

    //菜单按钮绑定方法
    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        // 1 reloads this level, 2 goes to the next one and 3 goes to the menu. The banner is
        // removed after any value, even one that matches no case.
        switch (num) {
            case 1:
            iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
            StartCoroutine(wait(num));
            break;
            case 2:
            // levelState[level] is the next level's slot, so a 0 there stops the move and shows
            // the text for one second.
            if (levelData.levelState[level] == 0) {
                text.enabled = true;
                StartCoroutine(wait2(1));
            } else {
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
                StartCoroutine(wait(num));
            }
            break;
            case 3:
            iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
            StartCoroutine(wait(num));
            break;
        }
        //关闭admob横幅
        Admob.Instance().removeBanner();
    }
    //条码按钮绑定方法
    public void keyButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        // Opening sets state before the keypad grows, so dragging stops at once. Closing shrinks
        // the keypad and leaves deactivation to wait2.
        if (state == 0) {
            state = 1;
            iTween.ScaleTo(numpad, new Vector3(1.0f, 1.0f, 0f), 1.0f);
            numpad.SetActive(true);
        } else {
            state = 0;
            iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0f), 1.0f);
            // The keypad is turned off after 0.5 s only if it is still closed, so reopening within
            // that time keeps it active.
            StartCoroutine(wait2(2));
        }
    }

    //转场等待协程
    IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        // This delay gives the transition cover time to move in before the scene load.
        yield return new WaitForSeconds(1.0f);
        switch (num) {
            case 1:
            Application.LoadLevel("level_" + level);
            break;
            case 2:
            Application.LoadLevel("level_" + (level + 1));
            break;
            case 3:
            Application.LoadLevel("menu");
            break;
            //广告触发等待
            case 4:
            // With the earlier second, the banner from Start stays up for about 8 s, and it stays
            // if the settings menu is open at that moment.
            yield return new WaitForSeconds(7f);
            if (!isSet) Admob.Instance().removeBanner();
            break;
        }
    }
    IEnumerator wait2(int num) {
        switch (num) {
            //提示1秒消失
            case 1:
            yield return new WaitForSeconds(1.0f);
            text.enabled = false;
            break;
            case 2:
            yield return new WaitForSeconds(0.5f);
            // The check is skipped if keyButton reopened the keypad during the half second.
            if (state == 0) numpad.SetActive(false);
            break;
        }
    }
}
