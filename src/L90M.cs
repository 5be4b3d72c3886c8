/*
 * Runs a mirror-turning stage. Start fits the scene to the screen, stretches the ray sprites,
 * shows a banner and loads an interstitial. Until the stage is cleared, a single touch on point[1]
 * to point[4] holds that mirror and turns it each frame until the touch ends. When ray[0]'s
 * L90_ray reports State 1, progress is saved and power is shown. A tap on green then shows the
 * interstitial if it is ready and opens the next stage; the menu works as in the other stages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L90M : MonoBehaviour {

    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject power;
    public GameObject green;
    /// <summary>
    /// Rotatable mirrors; only entries 1 to 4 can be picked.
    /// </summary>
    public GameObject[] point;
    /// <summary>
    /// ray[0] carries the L90_ray check; entries 1 to 4 are stretched by the screen-size rule in
    /// Start.
    /// </summary>
    public GameObject[] ray;
    public GameObject menuBack;
    public GameObject menu;
    public GameObject UIbar;
    public GameObject set_button;
    public Text text;

    public AudioClip[] ac = new AudioClip[3];

    private float height;
    private float width;
    private byte level;

    /// <summary>
    /// Index into point of the mirror being turned; it only counts while isLock is true.
    /// </summary>
    private byte flag;

    private bool isSet;
    private bool isGuoguan;
    /// <summary>
    /// True from the frame a mirror is picked until its touch ends.
    /// </summary>
    private bool isLock;

    private Vector3 wp;
    private Vector2 touchPos;

    private Admob ad;

    void Start()
    {
        level = 90;
        height = Screen.height;
        width = Screen.width;

        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);

        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);

        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50, 0, 0);

        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        // For example, width 720 gives ray[0] a y scale of 2.88.
        ray[0].transform.localScale = new Vector3(0.5f, width / 250, 1);
        // Compares how far each side exceeds 1280 x 768 and scales by the larger excess. For 1080
        // x 1920, 640 >= 312, so the scale is height / 1280 * 8 = 12. For 1440 x 1280, 0 < 672, so
        // it is width / 768 * 8 = 15.
        if (height - 1280 >= width - 768)//竖向变量
        {
            for (byte i = 1; i < 5; i++)
            {
                ray[i].transform.localScale = new Vector3(0.5f, height / 1280 * 8, 1);
            }
        }
        else//横向变量
        {
            for (byte i = 1; i < 5; i++)
            {
                ray[i].transform.localScale = new Vector3(0.5f, width / 768 * 8, 1);
            }
        }

        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

        // Plays the transition sound and removes the banner eight seconds after start if the menu
        // is closed.
        StartCoroutine(wait(4));

        ad = Admob.Instance();
        // Requests an interstitial so one can be ready when green is tapped.
        if (!ad.isInterstitialReady()) { ad.loadInterstitial(); }
    }

    private void Update()
    {
        // While the menu is open, stage input is skipped; a frame with Escape goes on to the
        // Escape check inside the else branch, which closes the menu.
        if (isSet && !Input.GetKeyDown(KeyCode.Escape))
        { }
        else
        {
            if (isGuoguan)
            {
                if (Input.touchCount == 1)
                {
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        // Disabling the collider lets the tap fire once, so later frames start
                        // nothing again.
                        green.GetComponent<CircleCollider2D>().enabled = false;

                        if (ad.isInterstitialReady()) { ad.showInterstitial(); }

                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        StartCoroutine(wait(2));
                    }
                }
            }
            else
            {
                //过关
                if (ray[0].GetComponent<L90_ray>().State == 1)
                {
                    // State 1 comes from L90_ray holding r2 to r5 in ray[0]'s trigger at once;
                    // isGuoguan makes this block run a single time.
                    transform.GetComponent<AudioSource>().clip = ac[2];
                    transform.GetComponent<AudioSource>().Play();

                    // For level 90, this marks index 89 and Level_90 as 2, and the next two lines
                    // mark indices 90 and 91 as 1 unless already 2.
                    if (levelData.levelState[level - 1] != 2) { levelData.levelState[level - 1] = 2; PlayerPrefs.SetInt("Level_" + level, 2); }
                    if (levelData.levelState[level] != 2) { levelData.levelState[level] = 1; PlayerPrefs.SetInt("Level_" + (level + 1), 1); }
                    if (levelData.levelState[level + 1] != 2) { levelData.levelState[level + 1] = 1; PlayerPrefs.SetInt("Level_" + (level + 2), 1); }

                    isGuoguan = true;

                    // Shown once the stage is cleared, alongside the wait for a tap on green.
                    power.SetActive(true);
                }

                //未过关
                else
                {
                    if (Input.touchCount == 1)
                    {
                        wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                        touchPos = new Vector2(wp.x, wp.y);

                        //已拖动
                        if (isLock)
                        {
                            // Turns the held mirror 3 degrees per frame, so speed follows frame
                            // rate: 180 degrees a second at 60 fps. Turning starts on the frame
                            // after the pick, because the pick frame takes the else branch.
                            point[flag].transform.Rotate(0, 0, 3);
                        }

                        //没拖动
                        else
                        {
                            for (byte i = 1; i < 5; i++)
                            {
                                // point[0] is never tested. Mirrors are tried in order 1 to 4, and
                                // the first one whose collider OverlapPoint returns is held.
                                if (point[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                                {
                                    flag = i;
                                    isLock = true;
                                    // The release below is checked on the frame the mirror is
                                    // picked too.
                                    break;
                                }
                            }
                        }

                        //拖动结束
                        if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            // Lifting the finger releases the mirror.
                            isLock = false;
                        }
                    }
                }
            }

            //菜单
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Same toggle as setButton, but without the click sound.
                if (!isSet)
                {
                    isSet = true;
                    iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                    iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                    Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
                }
                else
                {
                    isSet = false;
                    iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
                    iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                    Admob.Instance().removeBanner();
                }
            }
        }
    }

    public void setButton()
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        if (!isSet)
        {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        }
        else
        {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner();
        }
    }

    public void menuButton(int num)
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        switch (num)
        {
            case 1:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
            case 2:
                // If the next stage's levelState is 0, the text shows for one second instead of
                // loading it.
                if (levelData.levelState[level] == 0)
                {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
                }
                else
                {
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(num));
                }
                break;
            case 3:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
        }
        Admob.Instance().removeBanner();
    }

    IEnumerator wait(int num)
    {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1);
        switch (num)
        {
            case 1:
                Application.LoadLevel("level_" + level);
                break;
            case 2:
                Application.LoadLevel("level_" + (level + 1));
                break;
            case 3:
                Application.LoadLevel("menu");
                break;
            case 4:
            // The banner is removed eight seconds after Start only if the menu is closed then.
            yield return new WaitForSeconds(7);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }

    IEnumerator wait2(int num)
    {
        yield return new WaitForSeconds(1);
        switch (num)
        {
            case 1:
                text.enabled = false;
                break;
        }
    }
}
