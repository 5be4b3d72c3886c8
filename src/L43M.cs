/*
 * Runs one touch puzzle level. Start fits the camera, backdrop and menu to the screen, slides the
 * transition cover away and shows a banner that wait(4) later removes. Update has three modes,
 * checked in order. While the menu is open (isSet), play is frozen. Once the level is solved
 * (isGuoguan), it waits for a tap on green. Otherwise, holding the pan turns the arrow, and
 * touching elsewhere grabs the one cz piece whose index matches the arrow's IsTrigger. When all
 * six pieces report IsTrigger 1, progress is saved and the pieces snap into place. Scene changes
 * cover the screen first, then load one second later in wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L43M : MonoBehaviour {
    public Camera mainCamera;
    public GameObject backGround, transition, pan, green, arrow, menuBack, menu, UIbar, set_button;
    /// <summary>
    /// Paired by index: on completion cz[i] moves to czb[i]. Update reads cz[0] to cz[5] through
    /// six different component types in a fixed order, so the pieces must be assigned in that
    /// order.
    /// </summary>
    public GameObject[] cz, czb;
    public Text text;
    /// <summary>
    /// Clip slots used: 0 plays in wait, 1 is the button click, 2 marks completion, 3 loops while
    /// the arrow turns.
    /// </summary>
    public AudioClip[] ac = new AudioClip[4];
    private float height;
    private float width;
    /// <summary>
    /// Index into cz of the piece being dragged; meaningful only while isLock is true.
    /// </summary>
    private byte flag;
    private byte level;
    /// <summary>
    /// isSet is true while the menu is open, isGuoguan once the level is solved, isLock while a
    /// finger holds a piece.
    /// </summary>
    private bool isSet, isGuoguan, isLock;
    private Vector3 wp;
    private Vector2 touchPos;

    void Start() {
        level = 43;
        height = Screen.height;
        width = Screen.width;
        // Ties world units to pixels: orthographic size is half the visible height, so 0.005 gives
        // 200 pixels per unit, e.g. a 1280-pixel screen gets size 6.4 and shows 12.8 units.
        mainCamera.orthographicSize = height * 0.005f; 
        // Scales the backdrop in proportion to the screen; a 768 by 1280 screen gives a scale of 2
        // by 2.
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1.0f);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1.0f);
        // Slides the cover off to the right over two seconds, to x = width / 80 (9.6 units on a
        // 768-pixel screen); moving it back to x = 0 later hides the scene before a load.
        iTween.MoveTo(transition, new Vector3(width / 80, 0.0f, 0.0f), 2f);    
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        // Parks the menu off the left edge; the menu toggles move it between here and x = 0.
        menu.transform.position = new Vector3(-width / 50, 0.0f, 0.0f);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);          
        admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        // Plays the wait sound now, then after 1 + 7 seconds removes the banner unless the menu is
        // open.
        StartCoroutine(wait(4));
    }

    void Update() {
        // While the menu is open no gameplay input is read; only the Escape check below runs.
        if (isSet) {
        } else if (isGuoguan) {
            if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);        
                // OverlapPoint returns one collider at the point, so the tap counts only when that
                // collider is green's.
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    // Disabling the collider keeps later frames of the same touch from starting
                    // more transitions.
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                    StartCoroutine(wait(2));
                }
            }
        } else {
            // Checked every frame during play; each piece's script holds 1 only while it overlaps
            // its own base. Setting isGuoguan below stops this branch, so the save steps run once.
            if (cz[0].GetComponent<L43_c>().IsTrigger == 1 && cz[1].GetComponent<L43_r>().IsTrigger == 1 && cz[2].GetComponent<L43_sn>().IsTrigger == 1 && cz[3].GetComponent<L43_sh>().IsTrigger == 1 && cz[4].GetComponent<L43_mo>().IsTrigger == 1 && cz[5].GetComponent<L43_dog>().IsTrigger == 1) {
                transform.GetComponent<AudioSource>().clip = ac[2];
                transform.GetComponent<AudioSource>().Play();
                // levelState is zero-based while PlayerPrefs keys are one-based: for level 43 this
                // marks levelState[42] and Level_43 as 2, and the next two levels (levelState[43]
                // and [44], Level_44 and Level_45) as 1. Entries already at 2 are not lowered.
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
                // Snaps every piece onto its target over half a second.
                for (byte i = 0; i < cz.Length; i++) {
                    iTween.MoveTo(cz[i], czb[i].transform.position, 0.5f);
                }
                pan.GetComponent<Collider2D>().enabled = false;
                green.SetActive(true);
                green.GetComponent<SpriteRenderer>().sortingOrder = 0;
            } else if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);        
                // While the finger stays on the pan, the loop clip plays and the arrow turns
                // clockwise at 80 degrees per second, about 1.3 degrees per frame at 60 fps.
                if (pan.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    transform.GetComponent<AudioSource>().clip = ac[3];
                    transform.GetComponent<AudioSource>().loop = true;
                    transform.GetComponent<AudioSource>().Play();
                    arrow.transform.Rotate(0, 0, -80 * Time.deltaTime);
                } else {
                    transform.GetComponent<AudioSource>().loop = false;
                    transform.GetComponent<AudioSource>().Stop();
                    // The arrow's index decides which single piece may be grabbed: a touch on
                    // cz[n] counts only when IsTrigger is n. The value 9 matches no case, so
                    // nothing can be picked up then.
                    switch (arrow.GetComponent<L43_arrow>().IsTrigger) {
                        case 0:
                            if (cz[0].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 0;
                            }
                            break;
                        case 1:
                            if (cz[1].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 1;
                            }
                            break;
                        case 2:
                            if (cz[2].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 2;
                            }
                            break;
                        case 3:
                            if (cz[3].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 3;
                            }
                            break;
                        case 4:
                            if (cz[4].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 4;
                            }
                            break;
                        case 5:
                            if (cz[5].GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                                isLock = true;
                                flag = 5;
                            }
                            break;
                    }
                }
                // isLock stays set across frames, so the held piece keeps following the finger
                // even after it leaves the piece's collider or the arrow moves on; z is pinned to
                // 0.
                if (isLock) {
                    transform.GetComponent<AudioSource>().loop = false;
                    transform.GetComponent<AudioSource>().Stop();
                    cz[flag].transform.position = new Vector3(touchPos.x, touchPos.y, 0 );
                }
                // Lifting the finger drops the piece; flag keeps its old value but is ignored
                // until the next grab.
                if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                    transform.GetComponent<AudioSource>().loop = false;  
                    transform.GetComponent<AudioSource>().Stop();
                    isLock = false;
                }
            }
        }       
        // Same toggle as setButton, without the click sound; the banner shows while the menu is
        // open and is removed when it closes.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);              
            } else {
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-width / 50, 0.0f, 0.0f), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
                admob.Admob.Instance().removeBanner();
            }
        }
    }

    /// <summary>
    /// Settings button callback: plays the click and slides the menu in or out over one second,
    /// rotating set_button to 90 or -90 degrees.
    /// </summary>
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0.0f, 0.0f, 0.0f), 1f);
            iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1f);
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0.0f, 0.0f), 1f);
            iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1f);
            admob.Admob.Instance().removeBanner();
        }
    }

    /// <summary>
    /// Menu button callback: 1 restarts this level, 2 goes to the next, 3 returns to the menu
    /// scene. For 2, a levelState[level] of 0 means the next level is locked, so only the message
    /// text flashes and nothing loads. Any value of num removes the banner.
    /// </summary>
    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case 1:
                iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                StartCoroutine(wait(num));
                break;
            case 2: 
                if (levelData.levelState[level] == 0) {
                    text.enabled = true;
                    StartCoroutine(wait2());
                } else {
                    iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                    StartCoroutine(wait(num));
                }
                break;
            case 3:
                iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                StartCoroutine(wait(num));
                break;
        }
        admob.Admob.Instance().removeBanner();
    }

    /// <summary>
    /// Plays the transition sound and waits one second, matching the one-second cover slide, before
    /// loading the chosen scene. num 4 loads nothing: it waits seven more seconds and removes the
    /// start banner unless the menu is open.
    /// </summary>
    IEnumerator wait(int num) {
        transform.GetComponent<AudioSource>().clip = ac[0];
        transform.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        switch (num) {
            case 1:
                Application.LoadLevel ("level_" + level);
                break;
            case 2:
                Application.LoadLevel ("level_" + (level + 1));
                break;
            case 3:
                Application.LoadLevel ("menu");
                break;
            case 4:
                yield return new WaitForSeconds(7);
                if (!isSet) admob.Admob.Instance().removeBanner();
                break;
        }
    }

    /// <summary>
    /// Hides the locked-level message half a second after menuButton shows it.
    /// </summary>
    IEnumerator wait2() {
        yield return new WaitForSeconds(0.5f);
        text.enabled = false;
    }
}
