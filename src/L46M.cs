/*
 * Runs a tilt level in which sideways device acceleration beyond 1.5 rotates the house, and the
 * level clears once tain7 falls below -height/180. Clearing saves progress to levelData and
 * PlayerPrefs and enables the green object's collider. A touch on green then covers the screen and
 * loads the next scene. Each frame, children of father that drop past the same line are destroyed
 * and removed from the child list. A settings menu, toggled by the set button or Escape, pauses
 * all of this through isSet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class L46M : MonoBehaviour {
    /// <summary>
    /// Filled once in Start with father's children; entries leave the list as their objects are
    /// destroyed.
    /// </summary>
    List<Transform> child = new List<Transform>();
    float height;
    float width;
    byte level;
    bool isSet;
    bool isGuoguan;
    Vector3 wp;
    Vector2 touchPos;
    public Camera mainCamera;
    public GameObject backGround;
    public GameObject transition;
    public GameObject green;
    public GameObject house;
    public GameObject tain7;
    public Transform father;
    public GameObject menuBack;
    public GameObject menu;
    public GameObject UIbar;
    public GameObject set_button;
    public Text text;
    public AudioClip[] ac = new AudioClip[3];
    void Start() {
        level = 46;
        height = Screen.height;
        width = Screen.width;
        // The scale is 0.005 world units per pixel of half-height, so a 1280-pixel screen gives
        // 6.4, and the fall line -height/180 is then about -7.1.
        mainCamera.orthographicSize = height * 0.005f;
        backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
        transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
        iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 2.0f);
        menuBack.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 200, height + 200);
        menu.transform.position = new Vector3(-width / 50f, 0, 0);
        UIbar.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 30, 14);
        // foreach over a Transform visits only its direct children, not deeper descendants.
        foreach (Transform chil in father) {
            child.Add(chil);
        }
    }
    void Update() {
        if (!isSet) {
            if (!isGuoguan) {
                // The threshold scales with screen height; for example, -720/180 = -4 on a
                // 720-pixel screen.
                if (tain7.transform.position.y < -height / 180f) {
                    transform.GetComponent<AudioSource>().clip = ac[2];
                    transform.GetComponent<AudioSource>().Play();
                    // Index level-1 is this level (key Level_46) and is marked 2. The next two
                    // levels are raised to 1 unless they are already 2.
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
                    // Enabling the collider lets the touch test in the cleared branch match green.
                    green.GetComponent<CircleCollider2D>().enabled = true;
                    green.GetComponent<SpriteRenderer>().sortingOrder = 0;
                } else if (Input.acceleration.x > 1.5) {
                    house.transform.Rotate(0, 0, (Input.acceleration.x - 1.5f) * -Time.deltaTime * 5, Space.Self);
                } else if (Input.acceleration.x < -1.5) {
                    house.transform.Rotate(0, 0, (Input.acceleration.x + 1.5f) * -Time.deltaTime * 5, Space.Self);
                }
                // Runs on every uncleared frame, including the one that clears the level.
                for (byte i = 0; i < child.Count; i++) {
                    if (child[i].transform.position.y < -height / 180f) {
                        Destroy(child[i].gameObject);
                        child.Remove(child[i]);
                    }
                }
            } else {
                if (Input.touchCount == 1) {
                    wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                    touchPos = new Vector2(wp.x, wp.y);
                    // The collider is disabled first, so repeated touches cannot start another
                    // load.
                    if (green.GetComponent<CircleCollider2D>() == Physics2D.OverlapPoint(touchPos)) {
                        green.GetComponent<CircleCollider2D>().enabled = false;
                        iTween.MoveTo(transition, new Vector3(0, 0, 0), 1);
                        StartCoroutine(wait(2));
                    }
                }
            }
        }
        // Escape toggles the menu like setButton, but without the click clip.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isSet) {
                isSet = true;
                iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
            } else {
                isSet = false;
                iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
                iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
            }
        }
    }
    public void setButton() {
        transform.GetComponent<AudioSource>().clip = ac[1];
        transform.GetComponent<AudioSource>().Play();
        if (!isSet) {
            isSet = true;
            iTween.MoveTo(menu, new Vector3(0, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, 90), 1);
        } else {
            isSet = false;
            iTween.MoveTo(menu, new Vector3(-width / 50f, 0, 0), 1);
            iTween.RotateTo(set_button, new Vector3(0, 0, -90), 1);
        }
    }
    /// <summary>
    /// 1 reloads this level; 2 loads the next level if levelState[level] is nonzero, otherwise it
    /// shows the text for one second; 3 goes to the menu scene.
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
    }
    /// <summary>
    /// Plays the transition clip and waits one second for the cover slide before loading. An
    /// unknown num loads nothing.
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
        }
    }
    /// <summary>
    /// Hides the locked-level text one second after menuButton enables it.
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
