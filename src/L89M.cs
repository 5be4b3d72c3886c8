/*
 * Runs a code-entry stage. Start sizes the scene to the screen and shows a banner, and keyButton
 * opens and closes the numpad. Update polls the numpad's State. Once it reads 1, Update saves
 * progress the same way the other stages do and enables the green collider, so a tap on green
 * loads the next stage. Opening the menu with Escape or setButton also makes key_button
 * non-interactive until the menu closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using admob;

public class L89M : MonoBehaviour {

    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject green;
    public GameObject numpad;
    public GameObject menu;
    public GameObject menuBack;
    public GameObject UIbar;
    public GameObject set_button;
    public Button key_button;
    public Text text;

    public AudioClip[] ac = new AudioClip[3];

    private float height;
    private float width;
    private byte level;

    /// <summary>
    /// 1 while the numpad is open, 0 while it is closed or closing. wait2 reads it so the pad is
    /// hidden only if it was not reopened.
    /// </summary>
    private byte i;

    private bool isSet;
    /// <summary>
    /// Set once the code is accepted; after that, Update only watches for a tap on green.
    /// </summary>
    private bool isGuoguan;

    private Vector3 wp;
    private Vector2 touchPos;

    void Start()
    {
        level = 89;
        height = Screen.height;
        width = Screen.width;

        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);

        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);

        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50, 0, 0);

        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

        StartCoroutine(wait(4));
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
                        // Disabling the collider keeps later frames from starting the transition
                        // and scene load again.
                        green.GetComponent<CircleCollider2D>().enabled = false;

                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        StartCoroutine(wait(2));
                    }
                }
            }
            else
            {
                // The keyboard's State becomes 1 only after the correct code is submitted, so this
                // block runs once, guarded by isGuoguan.
                if (numpad.GetComponent<L89_keyboard>().State == 1)
                {
                    transform.GetComponent<AudioSource>().clip = ac[2];
                    transform.GetComponent<AudioSource>().Play();

                    // Same progress rule as the other stages: for level 89, index 88 and Level_89
                    // become 2, and indices 89 and 90 become 1 unless already 2.
                    if (levelData.levelState[level - 1] != 2) { levelData.levelState[level - 1] = 2; PlayerPrefs.SetInt("Level_" + level, 2); }
                    if (levelData.levelState[level] != 2) { levelData.levelState[level] = 1; PlayerPrefs.SetInt("Level_" + (level + 1), 1); }
                    if (levelData.levelState[level + 1] != 2) { levelData.levelState[level + 1] = 1; PlayerPrefs.SetInt("Level_" + (level + 2), 1); }

                    isGuoguan = true;
                    // The keyboard hides the pad itself on success. Resetting i lets the next
                    // keyButton press open it again.
                    i = 0;
                    // Green's collider is only turned on here, making it tappable after the code
                    // is accepted.
                    green.GetComponent<CircleCollider2D>().enabled = true;
                    green.GetComponent<SpriteRenderer>().sortingOrder = 0;
                }
            }
            //菜单
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!isSet)
                {
                    isSet = true;
                    // Keeps the numpad from being opened while the menu is open.
                    key_button.interactable = false;
                    iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                    iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                    Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
                }
                else
                {
                    isSet = false;
                    key_button.interactable = true;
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
            key_button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);
        }
        else
        {
            isSet = false;
            key_button.interactable = true;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            Admob.Instance().removeBanner();
        }
    }

    public void keyButton()
    {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();

        // The first press opens the pad and the next one closes it.
        if (i == 0)
        {
            i = 1;
            iTween.ScaleTo(numpad, new Vector3(1, 1, 0), 1);
            numpad.SetActive(true);
        }
        else
        {
            i = 0;
            // Shrinks the pad to 0.1 over one second; wait2(2) deactivates it half a second later
            // unless a press in between set i back to 1.
            iTween.ScaleTo(numpad, new Vector3(0.1f, 0.1f, 0), 1);
            StartCoroutine(wait2(2));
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
            // The banner is removed eight seconds after Start only if the menu is closed at that
            // moment.
            yield return new WaitForSeconds(7);
                if (!isSet) Admob.Instance().removeBanner();
                break;
        }
    }

    IEnumerator wait2(int num)
    {
        // num 1 hides the text after one second; any other value hides the numpad after half a
        // second if i is still 0.
        if (num == 1)
        {
            yield return new WaitForSeconds(1);
            text.enabled = false;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            if (i == 0) numpad.SetActive(false);
        }
    }
}
