/*
 * Runs a level in which the player drags four rings with one finger until each ring's trigger
 * child reports State 1, which marks the level cleared in levelData and PlayerPrefs. After that, a
 * touch on the green object slides the transition cover back in and loads the next scene one
 * second later. A settings menu, toggled by the set button or Escape, sets isSet, which pauses all
 * touch and win handling, and shows or removes the ad banner. Start sizes the camera, background
 * and UI to the screen and shows a banner, which the wait coroutine removes about eight seconds
 * later unless the menu is open by then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L45M : MonoBehaviour {
    float height;
    float width;
    /// <summary>
    /// Index into circles of the ring being dragged; it is read only while isLock is true.
    /// </summary>
    byte level;
    byte flag;
    /// <summary>
    /// True while the settings menu is open; Update then skips every touch and win check and only
    /// listens for Escape.
    /// </summary>
    bool isSet;
    bool isGuoguan;
    /// <summary>
    /// Keeps the current ring grabbed until the touch ends, so a finger sliding off the ring's
    /// collider still moves it.
    /// </summary>
    bool isLock;
    Vector3 touchMove;
    Vector3 wp;
    Vector2 touchPos;
    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject[] circles = new GameObject[4];
    public GameObject green;
    public GameObject menuBack;
    public GameObject menu;
    public GameObject UIbar;
    public GameObject set_button;
    public Text text;
    public AudioClip[] ac = new AudioClip[3];
    void Start() {
        level = 45;
        height = Screen.height;
        width = Screen.width;
        // Half the view height in world units is 0.005 per pixel, so a 1280-pixel-tall screen
        // gives 6.4 units above and below the centre.
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
        transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
        // The cover slides right to x = width/80 over two seconds to reveal the level.
        iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 2.0f);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50f, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        // wait(4) plays the transition clip, then waits 1 + 7 seconds before removing the banner
        // shown just above.
        StartCoroutine(wait(4));
    }
    void Update() {
        if (!isSet) {
            if (!isGuoguan) {
                // This is checked before any touch handling, so the frame on which the last ring
                // settles clears the level even with no finger down.
                if (circles[0].GetComponentInChildren<L45_cc1>().State == 1 && circles[1].GetComponentInChildren<L45_cc2>().State == 1 && circles[2].GetComponentInChildren<L45_cc3>().State == 1 && circles[3].GetComponentInChildren<L45_cc4>().State == 1) {
                    transform.GetComponent<AudioSource>().clip = ac[2];
                    transform.GetComponent<AudioSource>().Play();
                    // levelState is zero-based while the PlayerPrefs keys are one-based: for level
                    // 45, index 44 is saved as Level_45. The value 2 marks the level cleared. The
                    // next two levels are raised to 1 only if they are not already 2, so a replay
                    // never downgrades them.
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
                    // Set before the rings are destroyed, so later frames take the else branch and
                    // never query the destroyed circles again.
                    isGuoguan = true;
                    for (byte i = 0; i < 4; i++) {
                        Destroy(circles[i]);
                    }
                    green.GetComponent<SpriteRenderer>().sortingOrder = 0;
                } else if (Input.touchCount == 1) {
                    // The touch is turned into a world point with z dropped, because the hit test
                    // below is a 2D overlap.
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    if (!isLock) {
                        // A ring is looked up only while nothing is held. A touch that starts on
                        // empty space locks nothing, and that frame only checks for release.
                        for (byte i = 0; i < circles.Length; i++) {
                            // The touch picks the ring whose collider is topmost at that point;
                            // the release below is checked on the grab frame too.
                            if (circles[i].GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                flag = i;
                                isLock = true;
                                break;
                            }
                        }
                    }
                    if (isLock) {
                        if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                            touchMove = Input.GetTouch(0).deltaPosition;
                            // deltaPosition is the pixel motion since the last frame. Scaling by
                            // 0.02 turns a 50-pixel swipe into one world unit of ring movement.
                            circles[flag].transform.Translate(touchMove.x * 0.02f, touchMove.y * 0.02f, 0);
                        }
                    }
                    // Releasing lets the next touch pick a ring afresh; flag keeps its old value
                    // but is not read until isLock is set again.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                        isLock = false;
                    }
                }
            } else {
                if (Input.touchCount == 1) {
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    // The collider is disabled first, so further touches on green cannot start a
                    // second transition and load.
                    if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                        green.GetComponent<CircleCollider2D>().enabled = false;
                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        // wait(2) loads level_46 after one second, the time the cover takes to
                        // reach the origin.
                        StartCoroutine(wait(2));
                    }
                }
            }
        }
        // Escape mirrors setButton without the click clip: opening the menu shows the banner and
        // closing it removes the banner.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                Admob.Instance().removeBanner();
            }
        }
    }
    /// <summary>
    /// Hooked to the set button; the menu slides over one second between x = 0 and its start at
    /// -width/50, and the button turns to 90 or -90 degrees.
    /// </summary>
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner();
        }
    }
    /// <summary>
    /// num 1 reloads this level, 2 goes to the next level and 3 to the menu scene. Any other value
    /// only plays the click and removes the banner.
    /// </summary>
    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case 1:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
            case 2:
                // levelState[level] is the entry for the next level, so 0 means that level is
                // still locked: the text shows for one second and no scene loads.
                if (levelData.levelState[level] == 0) {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
                } else {
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(num));
                }
                break;
            case 3:
                iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                StartCoroutine(wait(num));
                break;
        }
        // Runs for every num, including the locked case in which nothing loads.
        Admob.Instance().removeBanner();
    }
    /// <summary>
    /// Each load waits one second so that the one-second cover slide finishes first. Case 4 is the
    /// banner timer started in Start.
    /// </summary>
    IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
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
            case 4:
                yield return new WaitForSeconds(7);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }
    /// <summary>
    /// Hides the locked-level text one second after menuButton shows it; other num values only
    /// wait.
    /// </summary>
    IEnumerator wait2(int num) {
        yield return new WaitForSeconds(1);
        switch (num) {
            case 1:
                text.enabled = false;
                break;
        }
    }
}
