/*
 * Runs a clock level in which three hands follow the device clock until coloc stops them and
 * stores that moment as a digit string in ThisTime. The key button opens a numpad whose
 * L47_keyboard compares the typed digits with ThisTime and sets its State to 1 on a match. Update
 * reads that State only while the hands are stopped, then saves progress and activates power. A
 * touch on green then covers the screen and loads the next level. The settings menu pauses this,
 * disables the key button and shows the ad banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using admob;

public class L47M : MonoBehaviour {
    /// <summary>
    /// 1 while the hands follow the clock, 0 once coloc has stopped them; the win check runs only
    /// at 0.
    /// </summary>
    byte isRot = 1;
    float height;
    float width;
    byte level;
    /// <summary>
    /// 1 while the numpad is open or opening, 0 after keyButton closes it; wait2(2) reads it before
    /// deactivating.
    /// </summary>
    byte i;
    bool isSet;
    bool isGuoguan;
    Vector3 wp;
    Vector2 touchPos;
    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject power;
    public GameObject green;
    public GameObject hour;
    public GameObject minute;
    public GameObject second;
    public GameObject numpad;
    public GameObject menuBack;
    public GameObject menu;
    public GameObject UIbar;
    public Button key_button;
    public GameObject set_button;
    /// <summary>
    /// Hour, minute and second joined without padding, so 9:05:07 becomes 957 and 14:30:45 becomes
    /// 143045.
    /// </summary>
    string thisTime;
    public string ThisTime {
        get {
            return thisTime;
        }
    }
    public Text text;
    public AudioClip[] ac = new AudioClip[3];
    void Start() {
        level = 47;
        height = Screen.height;
        width = Screen.width;
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
        transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
        iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 2.0f);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50f, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        // The hour hand's angle is -(30 per hour + 0.5 per minute), so 3:30 gives -105 degrees,
        // and negative z turns clockwise. Hour runs 0–23, but 15:00 gives -450, which is the same
        // orientation as 3:00.
        hour.transform.Rotate(0, 0, System.DateTime.Now.Hour * -30 - System.DateTime.Now.Minute * 0.5f);
        minute.transform.Rotate(0, 0, System.DateTime.Now.Minute * -6);
        second.transform.Rotate(0, 0, System.DateTime.Now.Second * -6);
        Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));
    }
    void Update() {
        if (!isSet) {
            if (!isGuoguan) {
                if (isRot == 1) {
                    // Absolute rotations each frame replace the relative turn made in Start, so
                    // the hands track the live time until isRot drops to 0.
                    hour.transform.rotation = Quaternion.Euler(0, 0, System.DateTime.Now.Hour * -30 - System.DateTime.Now.Minute * 0.5f);
                    minute.transform.rotation = Quaternion.Euler(0, 0, System.DateTime.Now.Minute * -6);
                    second.transform.rotation = Quaternion.Euler(0, 0, System.DateTime.Now.Second * -6);
                }
                if (isRot == 0) {
                    // Polled on every frame the hands are stopped. Restarting the hands with coloc
                    // pauses this check, but nothing resets the keyboard's State.
                    if (numpad.GetComponent<L47_keyboard>().State == 1) {
                        transform.GetComponent<AudioSource>().clip = ac[2];
                        transform.GetComponent<AudioSource>().Play();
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
                        // The key button stays disabled after the win, because closing the menu
                        // restores it as !isGuoguan.
                        key_button.interactable = false;
                        power.SetActive(true);
                        green.GetComponent<SpriteRenderer>().sortingOrder = 0;
                    }
                }
            } else {
                if (Input.touchCount == 1) {
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                        green.GetComponent<CircleCollider2D>().enabled = false;
                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        StartCoroutine(wait(2));
                    }
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                // The key button is off while the menu is open. On close it comes back only if the
                // level is not yet cleared.
                key_button.interactable = false;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
            } else {
                isSet = false;
                key_button.interactable = !isGuoguan;
                iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                Admob.Instance().removeBanner();
            }
        }
    }
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            key_button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        } else {
            isSet = false;
            key_button.interactable = !isGuoguan;
            iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner();
        }
    }
    /// <summary>
    /// 1 reloads, 2 goes to the next level if it is unlocked, 3 goes to the menu scene; the banner
    /// is removed in every case.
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
                // levelState[level] is the next level's entry; 0 shows the locked text for one
                // second instead of loading.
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
        Admob.Instance().removeBanner();
    }
    /// <summary>
    /// Opening activates the numpad and scales it to full size over one second. Closing shrinks it
    /// to 0.1 and deactivates it half a second later through wait2(2).
    /// </summary>
    public void keyButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (i == 0) {
            i = 1;
            numpad.SetActive(true);
            iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1);
        } else {
            i = 0;
            iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
            // wait2(2) checks i again, so reopening within that half second leaves the numpad
            // active.
            StartCoroutine(wait2(2));
        }
    }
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
            // Case 4 is Start's banner timer: the banner goes after eight seconds in all unless
            // the menu is open.
            case 4:
                yield return new WaitForSeconds(7);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }
    /// <summary>
    /// Hooked to the clock: the first press stops the hands and records thisTime, and the next
    /// press restarts them, keeping the last recorded time. It does nothing after the win.
    /// </summary>
    public void coloc() {
        if (!isGuoguan) {
            if (isRot == 1) {
                isRot = 0;
                // Read from the system clock at the call, so it can differ from the hands only if
                // a second boundary passed since the last Update.
                thisTime = System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute + System.DateTime.Now.Second;
            } else {
                isRot = 1;
            }
        }
    }
    /// <summary>
    /// Case 1 hides the locked-level text after one second; case 2 deactivates the numpad after
    /// half a second unless keyButton has reopened it.
    /// </summary>
    IEnumerator wait2(int num) {
        switch (num) {
            case 1:
                yield return new WaitForSeconds(1);
                text.enabled = false;
                break;
            case 2:
                yield return new WaitForSeconds(0.5f);
                if (i == 0) numpad.SetActive(false);
                break;
        }
    }
}
