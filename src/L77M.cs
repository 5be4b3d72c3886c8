/*
 * Runs level 77, where a correct entry on the numpad passes the level. Start fits the camera,
 * background and transition cover to the screen, slides the cover aside, parks the menu off-screen
 * and shows a banner that wait(4) removes later. Update skips gameplay while the menu is open.
 * Once passed, it waits for a tap on green to load the next scene. Before that, it polls the
 * numpad's L77_keyboard for State 1 to save progress. Public handlers toggle the menu and numpad
 * and pick scenes, sharing isSet, isGuoguan and i with Update and the coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L77M : MonoBehaviour
{
    public Camera mainCamera;                                           // 主镜头
    public GameObject backGround;                                    // 背景
    public GameObject transition;                                     // 过渡画面
    public GameObject green;                                           // 点击进入下一关
    public GameObject numpad;											// 数字键盘
    public GameObject menu;                                            // 菜单
    public GameObject menuBack;                                        // 菜单背景
    public GameObject UIbar;                                           // UI指示黑条
    public Button key_button;                                          // 开箱	
    public GameObject set_button;                                      // 设置按钮
    public Text text;                                                   // 文字输入框
    public AudioClip[] ac = new AudioClip[3];                           // 音效存储数组
    private byte i;													   // 变量，判断键盘UI是否显示
    private byte level;                                                // 关卡数
    private float height;                                              // 屏幕高
    private float width;                                               // 屏幕宽
    private bool isGuoguan;                                            // 判断是否过关
    private bool isSet;                                                // 判断菜单是否出现
    private Vector3 wp;												   // 用于动态变换UI位置
    private Vector2 touchPos;										   // 用于接受触控
    // Use this for initialization
    void Start()
    {
        level = 77;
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
        // The menu rests at -(width/50) off to the left; opening moves it to the origin and
        // closing brings it back here.
        menu.transform.position = new Vector3(-(width / 50.0f), 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        /*    GoogleAdmob   */
        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        // wait(4) removes this banner eight seconds later unless the menu is open.
        StartCoroutine(wait(4));
    }
    /*   游戏开始   */
    // Update is called once per frame
    void Update()
    {
        // An open menu blocks every gameplay branch; only the Escape check below still runs.
        if (isSet)
        {
            // 菜单出现时只响应返回键
        }
        else if (isGuoguan)                                                  //若过关则可以进入到下一关
        {
            // A single touch is mapped to world space through Camera.main and must land on green's
            // own collider.
            if (Input.touchCount == 1)
            {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    // Disabling the collider stops later frames from matching it, so the scene
                    // load starts once.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);  // 出现过渡画面
                    StartCoroutine(wait(2));                                         // 等待两秒切换场景
                }
            }
        }
        /*   数字判断   */
        else if (numpad.GetComponent<L77_keyboard>().State == 1)             // 若输入正确	
        {
            transform.GetComponent<AudioSource>().clip = ac[2];			// 播放音效
            transform.GetComponent<AudioSource>().Play();
            // Level 77 is index 76 under key Level_77, saved as 2; indices 77 and 78 (keys
            // Level_78 and Level_79) become 1 unless already 2.
            if (levelData.levelState[level - 1] != 2)                      // 保存第七十七关开启状态
            {
                levelData.levelState[level - 1] = 2;
                PlayerPrefs.SetInt("Level_" + level, 2);
            }
            if (levelData.levelState[level] != 2)                          // 保存第七十八关开启状态
            {
                levelData.levelState[level] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 1), 1);
            }
            if (levelData.levelState[level + 1] != 2)                      // 保存第七十九关开启状态
            {
                levelData.levelState[level + 1] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 2), 1);
            }
            isGuoguan = true;                                           // 开始特效，打开箱子
            // The key button stays locked from here on, and green's sorting order drops to 0.
            key_button.interactable = false;
            green.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        /*   菜单界面出现   */
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does the same toggle as setButton, without the click sound.
            if (!isSet)
            {
                isSet = true;
                key_button.interactable = false;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);        // 出现菜单UI组件
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);// UI显示按钮旋转
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            }
            else
            {
                isSet = false;
                // Closing unlocks the key button only while the level is unpassed.
                key_button.interactable = !isGuoguan;
                iTween.MoveTo(menu, new Vector3(-(width / 50.0f), 0, 0), 1.0f);// 菜单消失
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
                Admob.Instance().removeBanner();
            }
        }
    }
    // 点击UI菜单显示按钮
    public void setButton()
    {
        // Plays the click sound, then runs the menu toggle shared with the Escape branch.
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet)
        {
            isSet = true;
            key_button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1.0f);        //菜单出现
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1.0f);//显示按钮旋转90度
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

        }
        else
        {
            isSet = false;
            key_button.interactable = !isGuoguan;
            iTween.MoveTo(menu, new Vector3(-(width / 50.0f), 0, 0), 1.0f); //菜单消失
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1.0f);
            Admob.Instance().removeBanner();
        }
    }
    // 数字键盘按键
    public void keyButton()
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        // Opening scales the pad up and activates it at once; closing shrinks it to 0.1 and lets
        // wait2(2) deactivate it later.
        if (i == 0)
        {
            i = 1;
            iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1.0f);
            numpad.SetActive(true);
        }
        else
        {
            i = 0;
            iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1.0f);
            // If the pad is reopened within half a second, i is 1 again and wait2 leaves it
            // active.
            StartCoroutine(wait2(2));
        }
    }
    // UI菜单中按钮功能
    public void menuButton(int num) 
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num)
        {
            case 1: iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);    //出现过渡画面
                    StartCoroutine(wait(num));                                              //重新开始游戏
                    break;
            // Index level is the next level's state; 0 blocks the move and shows the text for a
            // second.
            case 2: if (levelData.levelState[level] == 0)
                    {
                        text.enabled = true;
                        StartCoroutine(wait2(1));
                    }
                    else
                    {
                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);  //若过关则切换到下一个关卡
                        StartCoroutine(wait(num)); //等待一秒进入下一场景
                    }
                    break;
            case 3: iTween.MoveTo(transition, new Vector3(0, 0, 0), 1.0f);   //出现过渡画面
                    StartCoroutine(wait(num));                                              //切换到菜单界面
                    break;
        }
        // The banner is removed for every num, blocked case included.
        Admob.Instance().removeBanner();
    }
    private IEnumerator wait(int num)                                       //切换场景等一秒
    {
        // ac[0] plays before each delay, including the startup call.
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        switch (num)
        {
            // Scene names are built from the level, so case 1 loads level_77 and case 2 loads
            // level_78.
            case 1: Application.LoadLevel("level_" + level); break;    //重新开始
            case 2: Application.LoadLevel("level_" + (level + 1)); break;   //下一关
            case 3: Application.LoadLevel("menu"); break;                           //菜单
            // Startup timer: one second plus seven, then the banner goes unless the menu is open.
            case 4: yield return new WaitForSeconds(7.0f);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }
    private IEnumerator wait2(int num)
    {
        // num 1 hides the text after a second; other values finish a numpad close.
        if (num == 1)
        {
            yield return new WaitForSeconds(1);
            text.enabled = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            // Rechecking i keeps the pad active if it was reopened during the wait.
            if (i == 0) numpad.SetActive(false);
        }
    }
}
