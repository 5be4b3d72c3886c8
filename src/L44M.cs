/*
 * Runs a level solved by typing a code on the numpad. When the L44_keyboard on numpad reports
 * State 1, Update saves progress as in L43M and waits for a tap on green. That tap shows a
 * preloaded interstitial if one is ready and loads the next level. During play a sideways shake
 * past 2 g rotates woodL or woodR. keyButton opens and closes the numpad, and key_button is
 * disabled while the menu is open. Screen layout, menu toggles, menuButton and the wait coroutine
 * otherwise match L43M.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class L44M : MonoBehaviour {
    public Camera mainCamera;
    public GameObject backGround, transition, green, woodL, woodR, numpad, menuBack, menu, UIbar, set_button;
    public Button key_button;
    public Text text;
    /// <summary>
    /// Clip slots: 0 plays in wait, 1 is the button click, 2 marks completion.
    /// </summary>
    public AudioClip[] ac = new AudioClip[3];    
    private float height;
    private float width;
    /// <summary>
    /// i is 1 while the numpad is open and 0 while it is closed or closing; keyButton toggles on it
    /// and wait2(2) checks it.
    /// </summary>
    private byte level, i;
    private bool isSet, isGuoguan;
    private Vector3 wp;
    private Vector2 touchPos;
    /// <summary>
    /// Cached in Start and used for the interstitial here and in Update.
    /// </summary>
    private admob.Admob ad;

    void Start() {
        level = 44;
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height * 0.005f; 
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1.0f);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1.0f);
        iTween.MoveTo(transition, new Vector3(width / 80, 0.0f, 0.0f), 2f);      
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);   
        menu.transform.position = new Vector3(-width / 50, 0.0f, 0.0f);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);        
        admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));  
        ad = admob.Admob.Instance();
        // Loads the interstitial early so it can be ready by the time green is tapped.
        if (!ad.isInterstitialReady()) {
            ad.loadInterstitial();
        }
    }

    void Update() {
        if (isSet) {
        } else if (isGuoguan) {
            if (Input.touchCount == 1) {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);        
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                    green.GetComponent<CircleCollider2D>().enabled = false;                                         
                    // If no interstitial is ready, the level moves on without one.
                    if (ad.isInterstitialReady()) {
                        ad.showInterstitial();
                    }                    
                    iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                    StartCoroutine(wait(2)); 
                }
            }
        } else {
            // State is only ever set to 1, so this would hold every frame afterwards; setting
            // isGuoguan below keeps the save from repeating.
            if (numpad.GetComponent<L44_keyboard>().State == 1) {
                transform.GetComponent<AudioSource>().clip = ac[2];
                transform.GetComponent<AudioSource>().Play();
                // Same save rule as L43M: level 44 marks levelState[43] and Level_44 as 2, and
                // levelState[44] and [45] with Level_45 and Level_46 as 1 unless already 2.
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
                // The keyboard has already shrunk and hidden the numpad, so i is reset to keep
                // keyButton's toggle in step with it.
                i = 0;
                green.GetComponent<SpriteRenderer>().sortingOrder = 0;
            } else {
                // Input.acceleration is in g, so only a sharp shake passes ±2: a push past 2 turns
                // woodL to -90 degrees, past -2 turns woodR to 90. The two checks are independent,
                // not else-if.
                if (Input.acceleration.x > 2) {
                    iTween.RotateTo(woodL, new Vector3(0.0f, 0.0f, -90.0f), 1f);
                } if (Input.acceleration.x < -2) {
                    iTween.RotateTo(woodR, new Vector3(0.0f, 0.0f, 90.0f), 1f);
                }
            }
        }       
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                // Disabling key_button while the menu is open keeps the numpad from being toggled
                // behind it; both toggles restore it on close.
                key_button.interactable = false;
                iTween.MoveTo(menu, new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1.0f);
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);              
            } else {
                isSet = false;
                key_button.interactable = true;
                iTween.MoveTo(menu, new Vector3(-width / 50, 0.0f, 0.0f), 1.0f);
                iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1.0f);
                admob.Admob.Instance().removeBanner();
            }
        }
    }

    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            key_button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0.0f, 0.0f, 0.0f), 1f);
            iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, 90.0f), 1f);
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            key_button.interactable = true;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0.0f, 0.0f), 1f);
            iTween.RotateTo(set_button, new Vector3(0.0f, 0.0f, -90.0f), 1f);
            admob.Admob.Instance().removeBanner();
        }
    }

    public void menuButton(int num) {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        switch (num) {
            case 1:
                iTween.MoveTo(transition, new Vector3(0.0f, 0.0f, 0.0f), 1f);
                StartCoroutine(wait(num));
                break;
            case 2: 
                // A next-level state of 0 means locked: the message shows for one second instead
                // of a load.
                if (levelData.levelState[level] == 0) {
                    text.enabled = true;
                    StartCoroutine(wait2(1));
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
    /// Key button callback: opening activates the numpad and scales it up over one second; closing
    /// scales it to 0.1 and deactivates it half a second later through wait2(2).
    /// </summary>
    public void keyButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (i == 0) {
            i = 1;
            numpad.SetActive(true);
            iTween.ScaleTo(numpad, new Vector3(1.0f, 1.0f, 0.0f), 1f);
        } else {
            i = 0;
            iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0.0f), 1f);
            StartCoroutine(wait2(2));
        }
    }

    /// <summary>
    /// Waits one second for the cover slide before loading; num 4 instead removes the start banner
    /// after eight seconds in total unless the menu is open.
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
    /// Case 1 hides the locked message after one second. Case 2 deactivates the numpad only if i is
    /// still 0, so reopening within the half second leaves it visible.
    /// </summary>
    IEnumerator wait2(int num) {
        switch (num) {
            case 1:
                yield return new WaitForSeconds(1.0f);
                text.enabled = false;
                break;
            case 2:
                yield return new WaitForSeconds(0.5f);
                if (i == 0) numpad.SetActive(false);
                break;
        }
    }
}
