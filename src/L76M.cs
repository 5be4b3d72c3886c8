/*
 * Runs a memory level. The first eight entries of butts swap places with random others and turn
 * green. A second later they turn white and accept taps for three seconds, then turn green and
 * reshuffle, in a loop. Tapping all eight without repeating one inside a window brings count to 8.
 * Update then records progress, shows the power effect and enables a tap target that may show an
 * interstitial ad and loads the next scene through wait. Menu, Escape and banner handling work as
 * in L75M, with isSet pausing the gameplay checks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L76M : MonoBehaviour
{
    public Camera mainCamera;                           // 主镜头
    public GameObject backGround;                    // 背景
    public GameObject transition;                     // 过渡画面亮光
    public GameObject power;                         // 过关亮光
    public GameObject green;                           // 点击进入下一关
    public GameObject group;                           // 按钮组件
    public GameObject button;                          // 提醒记忆的按钮
    public GameObject menu;                            // 菜单
    public GameObject menuBack;                        // 菜单背景
    public GameObject UIbar;                           // UI指示黑条
    public GameObject set_button;                      // 设置按钮
    public Text text;                                   // 文字输出框	
    public AudioClip[]ac = new AudioClip[4];            // 对应音效文件
    /// <summary>
    /// Indices 0 to 7 are the buttons to remember; shuffle swaps with indices up to 27, so at least
    /// 28 entries must be set.
    /// </summary>
    public Button[] butts = new Button[30];             // 记忆内容	
    private float height;							    // 屏幕高
    private float width;								// 屏幕宽
    private byte level;                                // 关卡数	
    /// <summary>
    /// Number of distinct buttons tapped in the current window; reaching 8 passes the level.
    /// </summary>
    private byte count;                                // 按钮计数	
    /// <summary>
    /// 1 while buttons accept taps, 0 otherwise; only Buttonwait changes it.
    /// </summary>
    private byte state;                                // 按钮是否可点击
    private byte number;                               // 随机交换的按钮编号
    private bool isSet;								    // 变量，判断菜单是否出现
    private bool isGuoguan;                            // 变量，判断是否已经过关
    private Vector3 wp;                                // 用于动态变换UI位置
    private Vector2 touchPos;                          // 触摸方式
    private Admob ad;
    /// <summary>
    /// One flag per button 0 to 7, set to 1 when that button is tapped in the current window.
    /// </summary>
    private byte[] numbers = new byte[8];
    // 初始化
    void Start()
    {
        level = 76;
        height = Screen.height;
        width = Screen.width;
        /*   加载条及背景大小适应屏幕大小   */
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384.0f, height / 640.0f, 1);
        transition.transform.localScale = new Vector3(width / 350.0f, height / 640.0f, 1);
        /*   加载条开始   */
        iTween.MoveTo(transition, new Vector3(width / 80.0f, 0, 0), 2.0f);
        /*   设置菜单各组件设置   */
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-(width / 50.0f), 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        // shuffle also starts the timed show-and-tap cycle through Buttonwait.
        shuffle();
        /*    GoogleAdmob   */
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));
        // Update reuses this instance and shows the interstitial only if it reports ready.
        ad = Admob.Instance();
        if (!ad.isInterstitialReady())
        {
            ad.loadInterstitial();
        }
    }
    private void shuffle()
    {
        // The int overload of Random.Range excludes the upper bound, so number runs 0 to 27; if i
        // = 3 and number = 3, the button swaps with itself and stays put.
        for (byte i = 0;i < 8;i++)
        {
            number = (byte)Random.Range(0, 28);
            wp = butts[i].transform.position;
            butts[i].transform.position = butts[number].transform.position;
            butts[number].transform.position = wp;
            // Clearing the tap flags here starts each round with no buttons marked.
            numbers[i] = 0;
        }
        StartCoroutine(Buttonwait(1));
    }
    // 背景逻辑
    void Update()
    {
        if (isSet)                                                     //菜单UI是否显示
        {
            // 菜单出现时只响应返回键
        }
        else if (!isGuoguan)
        {
            // This check runs only while the menu is closed and the level is unpassed, so the pass
            // is handled once.
            if (count == 8)                                         //若八个按钮都点击则过关
            {
                transform.GetComponent<AudioSource>().clip = ac[2];
                transform.GetComponent<AudioSource>().Play();
                //第七十六关开启状态
                if (levelData.levelState[level - 1] != 2)
                {
                    levelData.levelState[level - 1] = 2;
                    PlayerPrefs.SetInt("Level_" + level, 2);
                }
                if (levelData.levelState[level] != 2)
                {
                    levelData.levelState[level] = 1;
                    PlayerPrefs.SetInt("Level_" + (level + 1), 1);
                }
                //第七十八关开启状态
                if (levelData.levelState[level + 1] != 2)
                {
                    levelData.levelState[level + 1] = 1;
                    PlayerPrefs.SetInt("Level_" + (level + 2), 1);
                }
                isGuoguan = true;
                power.SetActive(true);
                // Buttonwait(2) checks isGuoguan before touching button, so the running cycle ends
                // without using the destroyed object.
                Destroy(group);
                Destroy(button);
                green.GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
        }
        else
        if (Input.touchCount == 1)
        {
            wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            touchPos = new Vector2(wp.x, wp.y);
            if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
            {
                green.GetComponent<CircleCollider2D>().enabled = false;
                // The interstitial shows only if already loaded; the transition and scene load go
                // ahead either way.
                if (ad.isInterstitialReady())
                {
                    ad.showInterstitial();
                }
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);  // 出现过渡画面
                StartCoroutine(wait(2));                                        // 等待切换场景
            }
        }
        // Escape does the same menu toggle as setButton, without the click sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isSet)
            {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);        //菜单出现
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);//显示按钮旋转90度
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            }
            else
            {
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-(width / 50.0f), 0, 0), 1.0f); //菜单消失
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
                Admob.Instance().removeBanner();
            }
        }
    }
    // 点击UI菜单显示按钮
    public void setButton()
    {
        // Plays the click sound, then runs the same toggle as the Escape branch.
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet)
        {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);        //菜单出现
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);//显示按钮旋转90度
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        }else
        {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-(width / 50.0f), 0, 0), 1.0f); //菜单消失
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
            Admob.Instance().removeBanner();
        }
    }
    //UI菜单中按钮功能
    public void menuButton(int num)
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num)
        {
            case 1: iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);    //出现过渡画面
                StartCoroutine(wait(num));                                              //重新开始游戏
                break;
            // Index level holds the next level's state; 0 shows the text for one second instead of
            // moving on.
            case 2: if (levelData.levelState[level] == 0)
                {
                    text.enabled = true;
                    StartCoroutine(wait2());
                }
                else
                {
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);  //若过关则切换到下一个关卡
                    StartCoroutine(wait(num));                                          //等待一秒进入下一场景
                }
                break;
            case 3: iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);   //出现过渡画面
                StartCoroutine(wait(num));                                              //切换到菜单界面
                break;
        }
        // The banner is removed for every num, including the blocked case.
        Admob.Instance().removeBanner();
    }
    public void buttons(int num)
    {
        // Taps are ignored unless state is 1, which is true only during the white window set by
        // Buttonwait(1).
        if (state == 1)
        {
            switch (num)
            {
                case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7:
                    // A repeat tap plays ac[3] and clears every flag and count, so the round
                    // restarts inside the same window.
                    if (numbers[num] == 1)
                    {
                        transform.GetComponent<AudioSource>().clip = ac[3];
                        transform.GetComponent<AudioSource>().Play();
                        for (byte i = 0; i < 8; i++)
                        {
                            numbers[i] = 0;
                        }
                        count = 0;
                    }
                    else
                    {
                        // A first tap marks the button and raises count, so count reaches 8 only
                        // when all eight distinct flags are set.
                        transform.GetComponent<AudioSource>().clip = ac[1];
                        transform.GetComponent<AudioSource>().Play();
                        numbers[num] = 1;
                        count++;
                    }
                    break;
                // num 8 resets the round just as a repeat tap does.
                case 8:
                    transform.GetComponent<AudioSource>().clip = ac[3];
                    transform.GetComponent<AudioSource>().Play();
                    for (byte i = 0; i < 8; i++)
                    {
                        numbers[i] = 0;
                    }
                    count = 0;
                    break;
            }
            
        }
    }
    private IEnumerator wait(int num)                                       //切换场景等一秒
    {
        // ac[0] plays before every wait, including the startup call with num 4.
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        switch (num)
        {
            case 1: Application.LoadLevel("level_" + level); break;    //重新开始
            case 2: Application.LoadLevel("level_" + (level + 1)); break;   //下一关
            case 3: Application.LoadLevel("menu"); break;                           //菜单
            // Startup timer: eight seconds in all, then the banner goes unless the menu is open.
            case 4: yield return new WaitForSeconds(7.0f);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }
    private IEnumerator wait2()
    {
        // Hides the locked-level text one second after menuButton shows it.
        yield return new WaitForSeconds(1);
        text.enabled = false;
    }
    private IEnumerator Buttonwait(int num)
    {
        switch (num)
        {
            // Phase 1, one second after a shuffle: the eight buttons turn white, taps are accepted
            // and the button object is hidden.
            case 1: 
                yield return new WaitForSeconds(1);
                for (byte i = 0; i < 8; i++)
                {
                    butts[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
                state = 1;
                button.SetActive(false);
                StartCoroutine(Buttonwait(2));
                break;
            // Phase 2, three seconds later: unless the level was passed, taps are locked, count is
            // cleared, the buttons turn green and shuffle starts phase 1 again, so each loop lasts
            // four seconds.
            case 2: 
                yield return new WaitForSeconds(3);
                if (!isGuoguan)
                {
                    state = 0;
                    count = 0;
                    button.SetActive(true);
                    for (byte i = 0; i < 8; i++)
                    {
                        butts[i].GetComponent<Image>().color = new Color32(0, 255, 0, 255);
                    }
                    shuffle();
                }
                break;
        }	
    }
}
