/*
 * Runs a code-entry level. The keypad opened by keyButton reports State 1 once an accepted code is
 * entered; Update then records the level as cleared and waits for a tap on the green object to
 * load the next level. isSet freezes play while the settings menu is open, isGuoguan marks the
 * solved state, and i tracks whether the keypad is open. Scene changes go through wait, which
 * plays a sound and loads the scene a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class L15M : MonoBehaviour
{
    byte level;
    /// <summary>
    /// Keypad toggle: 0 means closed and 1 means open. wait2 reads it before hiding the keypad.
    /// </summary>
    byte i;
    float height, width;
    bool isSet, isGuoguan;
    Vector3 wp;
    Vector2 touchPos;

    public Camera mainCamera;
    public GameObject backGround, transition;
    public GameObject green;
    public GameObject numpad;
    public GameObject menuBack, menu, UIbar, set_button;
    public Button key_Button;
    public AudioClip[] ac = new AudioClip[3];
    public Text text;

    void Start()
    {
        level = 15;
        height = Screen.height;
        width = Screen.width;

        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384, height / 640, 1);
        transition.transform.localScale = new Vector3(width / 350, height / 640, 1);
        iTween.MoveTo(transition, new Vector3(width / 80, 0, 0), 2);

        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);

        menu.transform.position = new Vector3(-width / 50, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);

        admob.Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        StartCoroutine(wait(4));
    }


    void Update()
    {
        if (isSet) { }
        else if (isGuoguan)
        {
            if (Input.touchCount == 1)
            {
                wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                touchPos = new Vector2(wp.x, wp.y);

                // Disabling the collider on the first hit keeps later frames from restarting the
                // load. This level shows no interstitial.
                if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos))
                {
                    green.GetComponent<CircleCollider2D>().enabled = false;
                    iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                    StartCoroutine(wait(2));
                }
            }
        }
        else if (numpad.GetComponent<L15_keyboard>().State == 1)
        {
            // Runs on the first frame State reads 1. Setting isGuoguan below keeps it from
            // repeating, so ac[2] plays once.
            GetComponent<AudioSource>().clip = ac[2];
            GetComponent<AudioSource>().Play();

            // For level 15 this marks index 14 as 2 under key Level_15. Unless they are already 2,
            // indexes 15 and 16 become 1 under Level_16 and Level_17.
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
            if (levelData.levelState[level + 1] != 2)
            {
                levelData.levelState[level + 1] = 1;
                PlayerPrefs.SetInt("Level_" + (level + 2), 1);
            }

            isGuoguan = true;
            // The keypad button is switched off and the green collider switched on, so the green
            // tap becomes the next step.
            key_Button.interactable = false;
            green.GetComponent<CircleCollider2D>().enabled = true;
            green.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isSet)
            {
                isSet = true;
                // The keypad button stays off while the menu is open. Closing the menu restores it
                // only if the level is unsolved.
                key_Button.interactable = false;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
            }
            else
            {
                isSet = false;
                key_Button.interactable = !isGuoguan;
                iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
                admob.Admob.Instance().removeBanner();
            }
        }
    }

    /// <summary>
    /// Same toggle as the Escape branch, plus the click sound.
    /// </summary>
    public void setButton()
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (!isSet)
        {
            isSet = true;
            key_Button.interactable = false;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        }
        else
        {
            isSet = false;
            key_Button.interactable = !isGuoguan;
            iTween.MoveTo(menu, new Vector3(-width / 50, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            admob.Admob.Instance().removeBanner();
        }
    }

    /// <summary>
    /// Opening scales the keypad to full size and activates it. Closing shrinks it to 0.1, and
    /// wait2(2) deactivates it half a second later.
    /// </summary>
    public void keyButton()
    {
        GetComponent<AudioSource>().clip = ac[1];
        GetComponent<AudioSource>().Play();
        if (i == 0)
        {
            i = 1;
            iTween.ScaleTo(numpad, new Vector3(1f, 1f, 0f), 1);
            numpad.SetActive(true);
        }
        else
        {
            i = 0;
            iTween.ScaleTo(numpad, new Vector3(.1f, .1f, 0f), 1);
            StartCoroutine(wait2(2));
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
                // The banner is removed either way.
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

        admob.Admob.Instance().removeBanner();
    }

    /// <summary>
    /// Plays ac[0], then a second later loads this level (1), the next level (2) or the menu (3).
    /// Case 4 removes the start-up banner eight seconds in unless the menu is open.
    /// </summary>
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
                if (!isSet) admob.Admob.Instance().removeBanner();
                break;
        }
    }

    System.Collections.IEnumerator wait2(int num)
    {
        if (num == 1)
        {
            yield return new WaitForSeconds(1);
            text.enabled = false;
        }
        else
        {
            yield return new WaitForSeconds(.5f);
            // Checking i again means a keypad reopened within the half second stays active.
            if (i == 0) numpad.SetActive(false);
        }
    }
}
