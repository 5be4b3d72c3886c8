/*
 * Runs a level in which the player tilts the device back and forth ten times. Each turn flips one
 * sprite in enjoys. Reaching ten stores the level as done and unlocks the next two levels. A tap
 * on green then shows an interstitial ad if one is loaded and moves to the next level. The
 * settings menu, banner timer and scene changes work as in the neighbouring level scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L82M : MonoBehaviour {
    private float height, width;
    private byte level;
    /// <summary>
    /// Number of tilts done, from 0 to 10; it is also the index of the next sprite to change, so
    /// enjoys needs at least ten entries.
    /// </summary>
    private byte count;
    private bool isSet;
    private bool isGuoguan;
    private Vector3 wp;
    private Vector2 touchPos;
    /// <summary>
    /// Kept so Update can show the interstitial that Start asked to load.
    /// </summary>
    private Admob ad;
    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject green;
    public GameObject[] enjoys;
    public GameObject menuBack, menu, UIbar;
    public GameObject set_button;
    public Text text;
    public Sprite sprite;
    public AudioClip[] ac = new AudioClip[3];

    void Start() {
        level = 82;
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1f);
        transition.transform.localScale = new Vector3(width / 350.0f, height / 640.0f, 1f);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2.0f);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200.0f, height + 200.0f);
        menu.transform.position = new Vector3(-width / 50.0f, 0f, 0f);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30.0f, 14.0f);
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));
        ad = Admob.Instance();
        // Loading starts only if no interstitial is ready yet, so one can be ready by the time the
        // level is finished.
        if (!ad.isInterstitialReady()) {
            ad.loadInterstitial();
        } 
    }

    void Update() {
        if (isSet) {
            //如果设置打开，返回权利给设置面板
        } else if (isGuoguan) {
            //如果游戏已完成，显示右下角进入按钮
            if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    // If the ad is not loaded, the transition goes ahead without it.
                    if (ad.isInterstitialReady()) {
                        ad.showInterstitial();
                    }
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
                    StartCoroutine(wait(2));
                }
            }
        } else if (count == 10) {
            //如果通过，打开后续关卡，进入完成标记
            transform.GetComponent<AudioSource>().clip = ac[2];
            transform.GetComponent<AudioSource>().Play();
            // Indices are zero-based and PlayerPrefs keys start at 1, so index 81 pairs with
            // "Level_82".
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
            // Setting this on the same frame keeps the unlock block from running again.
            isGuoguan = true;
            green.GetComponent<SpriteRenderer>().sortingOrder = 0;
        } else {
            //主游戏部分，检测重力感应
            switch (count) {
                // Even counts wait for the y reading to reach -0.95 or less and odd counts for
                // +0.95 or more, so each step needs the tilt reversed.
                case 0:
                case 2:
                case 4:
                case 6:
                case 8:
                // Only one step is counted per frame, and holding the same tilt counts nothing
                // more until the opposite tilt is reached.
                if (Input.acceleration.y <= -0.95) {
                    enjoys[count].GetComponent<SpriteRenderer>().sprite = sprite;
                    ++count;
                }
                break;
                case 1:
                case 3:
                case 5:
                case 7:
                case 9:
                if (Input.acceleration.y >= 0.95) {
                    enjoys[count].GetComponent<SpriteRenderer>().sprite = sprite;
                    ++count;
                }
                break;
            }
        }
        //检测返回按钮
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Does the same toggle as setButton, without the click sound.
            if (!isSet) {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90f), 1.0f);
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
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
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90f), 1.0f);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50.0f, 0, 0), 1.0f);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90f), 1.0f);
            Admob.Instance().removeBanner();
        }
    }

    //菜单按钮绑定方法
    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case 1:
            iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);
            StartCoroutine(wait(num));
            break;
            case 2:
            // levelState[level] belongs to the next level; a 0 there shows the text instead of
            // loading.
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
    //转场等待协程
    IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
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
            // Together with the first second, this removes the banner from Start after about 8 s
            // unless the settings menu is open.
            yield return new WaitForSeconds(7f);
            if (!isSet) Admob.Instance().removeBanner();
            break;
        }
    }
    IEnumerator wait2(int num) {
        // Here the one-second delay comes before the switch, so it is spent even for values that
        // match no case.
        yield return new WaitForSeconds(1.0f);
        switch (num) {
            //提示1秒消失
            case 1:
            text.enabled = false;
            break;
        }
    }
}
