/*
 * Runs one puzzle level. Touches turn four linked dials until each dial's trigger reports contact;
 * the level is then recorded as cleared, and a tap on the green object moves on. Update works as a
 * state machine with three flags: isSet freezes play while the settings menu is open, isGuoguan
 * switches to waiting for the green tap after a win, and isLock marks a touch that has grabbed a
 * dial. Every scene change goes through wait, which plays a sound and loads the scene a second
 * later. wait2 handles delayed text hiding and the sound change after a win.
 */
using UnityEngine;
using UnityEngine.UI;

public class L14M : MonoBehaviour
{
    /// <summary>
    /// levelState is indexed from 0, so this level's slot is level - 1 and the two following levels
    /// sit at level and level + 1.
    /// </summary>
    byte level;
    byte currentObject;
    float height, width;
    admob.Admob ad;
    bool isSet, isGuoguan, isLock;
    Vector3 wp;
    Vector2 touchPos;

    public Camera mainCamera;
    public GameObject backGround, transition;
    public GameObject green;
    /// <summary>
    /// Elements 0 to 3 are the dials and must carry L14_m1 to L14_m4 in that order. Element 4 is
    /// only rotated back to zero on a win and is left out of the touch loop.
    /// </summary>
    public GameObject[] xuanNiu;
    public GameObject menuBack, menu, UIbar, set_button;
    /// <summary>
    /// Update also reads index 3, so the assigned array needs at least four clips.
    /// </summary>
    public AudioClip[] ac = new AudioClip[3];
    public Text text;

    void Start()
    {
        level = 14;
        height = Screen.height;
        width = Screen.width;

        // For a 1280-pixel-tall screen the orthographic half-height becomes 6.4 world units.
        mainCamera.orthographicSize = height * 0.005f;
        // Scales against a 384 x 640 layout, so a 720 x 1280 screen gives (1.875, 2, 1).
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        // On a 720-wide screen the cover slides to x = 9 over two seconds. Every scene change
        // moves it back to the origin before loading.
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);

        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);

        // Closing the menu returns it to this same -width / 50 position, so both places must
        // change together.
        menu.transform.position = new Vector3(-width / 50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        admob.Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        // Case 4 of wait removes the start-up banner eight seconds later (one second plus seven)
        // unless the menu is open then.
        StartCoroutine(wait(4));

        ad = admob.Admob.Instance();
        // Preloads an interstitial so the win tap can show one if loading has finished.
        if (!ad.isInterstitialReady())
        {
            ad.loadInterstitial();
        }
    }


    void Update()
    {
        // While the menu is open no game input is handled; only the Escape check at the end still
        // runs.
        if (isSet) { }
        else if (isGuoguan)
        {
            if (Input.touchCount == 1)
            {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);
                // OverlapPoint returns a single collider, so the tap counts only when that
                // collider is the green circle.
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                {

                    // Disabling the collider makes the tap fire once, so later frames of the same
                    // touch do not restart the load.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    if (ad.isInterstitialReady())
                    {
                        ad.showInterstitial();
                    }
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        }
        else if (xuanNiu[0].GetComponent<L14_m1>().TriggerNum == 1 &&
            xuanNiu[1].GetComponent<L14_m2>().TriggerNum == 1 &&
            xuanNiu[2].GetComponent<L14_m3>().TriggerNum == 1 &&
            xuanNiu[3].GetComponent<L14_m4>().TriggerNum == 1)
        {
            // Checked before touch handling, so the dials stop taking input on the frame the
            // puzzle is solved. For level 14 this writes index 13 under key Level_14, and the next
            // two blocks write indexes 14 and 15 under Level_15 and Level_16.
            if (levelData.levelState[level - 1] != 2)
            {
                levelData.levelState[level - 1] = 2;
                PlayerPrefs.SetInt("Level_" + level, 2);
            }
            // A level already at 2 is left alone, so replaying never lowers it to 1.
            if (levelData.levelState[level] != 2)
            {
                levelData.levelState[level] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 1), 1);
            }
            if (levelData.levelState[level + 1] != 2)
            {
                levelData.levelState[level + 1] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 2), 1);
            }

            // Setting isGuoguan keeps this block from running again and moves Update to the
            // green-tap branch.
            isGuoguan = true;
            GetComponent<AudioSource>().clip = ac[3];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();

            // The spins last two seconds, the same moment wait2(2) stops the looping sound and
            // plays ac[2].
            iTween.RotateTo(xuanNiu[4], new Vector3(0, 0, 0), 2);
            iTween.RotateAdd(xuanNiu[0], new Vector3(0, 0, 720), 2);
            iTween.RotateAdd(xuanNiu[1], new Vector3(0, 0, 360), 2);
            iTween.RotateAdd(xuanNiu[2], new Vector3(0, 0, 360), 2);
            iTween.RotateAdd(xuanNiu[3], new Vector3(0, 0, 720), 2);
            StartCoroutine(wait2(2));
        }
        else if (Input.touchCount == 1)
        {
            wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            touchPos = new Vector2(wp.x, wp.y);

            // On the first frame a touch lands on a dial, that dial is locked and Update returns,
            // so turning starts on the next frame. A touch that starts elsewhere turns nothing.
            if (!isLock)
            {
                // Length - 1 skips the last element, so only dials 0 to 3 can be grabbed, matching
                // the switch cases.
                for (byte i = 0; i < xuanNiu.Length - 1; i++)
                {
                    if (xuanNiu[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                    {
                        isLock = true;
                        currentObject = i;
                        GetComponent<AudioSource>().clip = ac[3];
                        GetComponent<AudioSource>().loop = true;
                        GetComponent<AudioSource>().Play();
                        return;
                    }
                }
            }

            // Each held frame turns the grabbed set one degree about world Z, so at 60 frames a
            // second that is 60 degrees a second. Dial 0 also turns 2, dial 1 turns 3, dial 2
            // turns 1, and dial 3 turns only itself. The lock holds even if the finger slides off.
            if (isLock)
            {
                switch (currentObject)
                {
                    case 0:
                        xuanNiu[0].transform.Rotate(0, 0, 1, Space.World);
                        xuanNiu[2].transform.Rotate(0, 0, 1, Space.World);
                        break;
                    case 1:
                        xuanNiu[1].transform.Rotate(0, 0, 1, Space.World);
                        xuanNiu[3].transform.Rotate(0, 0, 1, Space.World);
                        break;
                    case 2:
                        xuanNiu[1].transform.Rotate(0, 0, 1, Space.World);
                        xuanNiu[2].transform.Rotate(0, 0, 1, Space.World);
                        break;
                    case 3:
                        xuanNiu[3].transform.Rotate(0, 0, 1, Space.World);
                        break;
                }
            }

            // Releasing stops the looping sound and frees the lock, so the next touch picks a dial
            // again.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().Stop();
                isLock = false;
            }
        }

        // Toggles the menu the same way setButton does, but without the click sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isSet)
            {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
            }
            else
            {
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                admob.Admob.Instance().removeBanner();
            }
        }
    }

    public void setButton()
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (!isSet)
        {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        }
        else
        {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            admob.Admob.Instance().removeBanner();
        }
    }

    public void menuButton(int num)
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();

        switch (num)
        {
            case 1:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
            case 2:
                // A next-level state of 0 shows the notice text for one second instead of loading.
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

        // The banner is removed whichever button was pressed, even a blocked next-level press.
        admob.Admob.Instance().removeBanner();
    }

    System.Collections.IEnumerator wait(int num)
    {
        GetComponent<AudioSource>().clip = ac[0];
        GetComponent<AudioSource>().Play();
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
                yield return new WaitForSeconds(7);
                // The banner is kept if the menu is open at that moment, because opening the menu
                // shows it.
                if (!isSet) admob.Admob.Instance().removeBanner();
                break;
        }
    }

    /// <summary>
    /// Both cases wait one second; case 2 waits one more, so its changes land two seconds after the
    /// win.
    /// </summary>
    System.Collections.IEnumerator wait2(int num)
    {
        yield return new WaitForSeconds(1);
        switch (num)
        {
            case 1:
                text.enabled = false;
                break;
            case 2:
                yield return new WaitForSeconds(1);
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = ac[2];
                GetComponent<AudioSource>().Play();
                green.GetComponent<SpriteRenderer>().sortingOrder = 0;
                break;
        }


    }
}
