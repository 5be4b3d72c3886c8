/*
 * Runs one drag puzzle stage. Start fits the camera, background, transition panel, menu and UI bar
 * to the screen size, shows an ad banner and loads an interstitial. Each frame, Update lets a
 * single touch drag one fish piece until the three pieces with State components all report 1. It
 * then saves progress in levelData and PlayerPrefs and waits for a tap on the green object to move
 * on. Escape or setButton opens and closes the menu, and isSet pauses stage input while it is
 * open; menuButton and wait play the transition and load a scene after one second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L88M : MonoBehaviour {

    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject power;
    public GameObject green;
    /// <summary>
    /// Draggable pieces. Update reads State from entries 0 to 2 and handles the colliders of
    /// entries 0 to 5, so the array needs at least six entries.
    /// </summary>
    public GameObject[] fish;
    public GameObject menuBack;
    public GameObject menu;
    public GameObject UIbar;
    public GameObject set_button;
    public Text text;

    /// <summary>
    /// Index 0 plays at the start of every wait call, index 1 on button presses, and index 2 when
    /// the stage is cleared.
    /// </summary>
    public AudioClip[] ac = new AudioClip[3];

    private float height;
    private float width;
    /// <summary>
    /// Stage number, used in the scene names and for the levelData indices level - 1 to level + 1.
    /// </summary>
    private byte level;

    /// <summary>
    /// Index into fish of the piece being dragged; it only counts while isLock is true.
    /// </summary>
    private byte flag;

    /// <summary>
    /// True while the menu is open. Both the Escape check in Update and setButton flip it.
    /// </summary>
    private bool isSet;
    /// <summary>
    /// Set once the stage is cleared. After that, Update only watches for a tap on green and never
    /// re-enters the win check.
    /// </summary>
    private bool isGuoguan;
    /// <summary>
    /// True from the frame a piece is picked until the frame its touch ends.
    /// </summary>
    private bool isLock;

    private Vector3 wp;
    private Vector2 touchPos;

    /// <summary>
    /// Cached in Start so Update can show the interstitial.
    /// </summary>
    private Admob ad;

    void Start()
    {
        level = 88;
        height = Screen.height;
        width = Screen.width;

        // A size of height * 0.005 makes the view height / 100 world units tall, so one unit spans
        // 100 pixels; for example, height 1280 gives size 6.4.
        mainCamera.orthographicSize = height * 0.005f;
        // Scales the background by screen size over 384 x 640; for example, 720 x 1280 gives 1.875
        // x 2.
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);

        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        // Slides the transition panel over two seconds to x = width / 80 units, for example 9
        // units (900 pixels) on a 720-pixel-wide screen. The later moves to x = 0 bring it back
        // before a scene change.
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);

        // Makes the menu backdrop 200 pixels wider and taller than the screen.
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        // Parks the menu at x = -width / 50 units, for example -14.4 for width 720; the menu
        // toggle moves it between here and 0.
        menu.transform.position = new Vector3(-width / 50, 0, 0);

        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

        // wait(4) plays the transition sound, then removes the banner eight seconds after start
        // unless the menu is open by then.
        StartCoroutine(wait(4));

        ad = Admob.Instance();
        // Requests an interstitial so one can be ready when the stage is cleared.
        if (!ad.isInterstitialReady()) { ad.loadInterstitial(); }
    }

    private void Update()
    {
        // While the menu is open, all stage input is skipped; a frame with Escape goes on to the
        // Escape check inside the else branch, which closes the menu.
        if (isSet && !Input.GetKeyDown(KeyCode.Escape))
        { }
        else
        {
            if (isGuoguan)
            {
                // OverlapPoint returns a single collider, so the tap only counts when that
                // collider is green's own.
                if (Input.touchCount == 1)
                {
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        // Disabling the collider lets the tap fire only once, so later frames do
                        // not start the transition and scene load again.
                        green.GetComponent<CircleCollider2D>().enabled = false;

                        if (ad.isInterstitialReady()) { ad.showInterstitial(); }

                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        // wait(2) loads the next stage's scene one second after the transition
                        // starts closing.
                        StartCoroutine(wait(2));
                    }
                }
            }
            else
            {
                //过关
                if (fish[0].GetComponent<L88_1>().State == 1 && fish[1].GetComponent<L88_2>().State == 1 && fish[2].GetComponent<L88_3>().State == 1)
                {
                    // Runs on the first frame all three pieces report 1; setting isGuoguan just
                    // below makes the sound and saving happen once.
                    transform.GetComponent<AudioSource>().clip = ac[2];
                    transform.GetComponent<AudioSource>().Play();

                    // levelState index n - 1 pairs with key Level_n. For level 88, this line marks
                    // index 87 and Level_88 as 2. The next two lines mark indices 88 and 89
                    // (Level_89, Level_90) as 1 unless they are already 2.
                    if (levelData.levelState[level - 1] != 2) { levelData.levelState[level - 1] = 2; PlayerPrefs.SetInt("Level_" + level, 2); }
                    if (levelData.levelState[level] != 2) { levelData.levelState[level] = 1; PlayerPrefs.SetInt("Level_" + (level + 1), 1); }
                    if (levelData.levelState[level + 1] != 2) { levelData.levelState[level + 1] = 1; PlayerPrefs.SetInt("Level_" + (level + 2), 1); }

                    isGuoguan = true;

                    for (byte i = 0; i < 6; i++)
                    {
                        // Turns off all six piece colliders so touches can no longer pick pieces
                        // once the stage is cleared.
                        fish[i].GetComponent<PolygonCollider2D>().enabled = false;
                    }

                    power.SetActive(true);
                }

                //未过关
                else
                {
                    if (Input.touchCount == 1)
                    {
                        wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                        touchPos = new Vector2(wp.x, wp.y);

                        //没拖动
                        if (!isLock)
                        {
                            // The first piece under the finger is taken, and the checks below run
                            // on the same frame, so a one-frame tap releases it again.
                            for (byte i = 0; i < 6; i++)
                            {
                                // Pieces are tested in array order, and the first one whose
                                // collider OverlapPoint returns is taken.
                                if (fish[i].GetComponent<PolygonCollider2D>() == Physics2D.OverlapPoint(touchPos))
                                {
                                    flag = i;
                                    isLock = true;
                                    break;
                                }
                            }
                        }

                        //已拖动
                        if (isLock)
                        {
                            // The held piece follows the finger's world point, with z forced to 0.
                            fish[flag].transform.position = new Vector3(touchPos.x, touchPos.y, 0);
                        }

                        //拖动结束
                        if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            // Lifting the finger releases the piece.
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

    /// <summary>
    /// num 1 reloads this stage, 2 goes to the next stage and 3 goes to the menu scene; every call
    /// removes the banner.
    /// </summary>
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
                // If the next stage's levelState is 0, moving on is refused and the text shows for
                // one second instead.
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

    /// <summary>
    /// Always plays clip 0 first, including for the case 4 call from Start, then waits one second
    /// before acting on num.
    /// </summary>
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
            // Case 4 waits seven more seconds, so the banner goes eight seconds after Start; if
            // the menu is open at that moment, the banner stays.
            yield return new WaitForSeconds(7);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }

    /// <summary>
    /// Hides the text one second after menuButton shows it; other num values only wait.
    /// </summary>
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
