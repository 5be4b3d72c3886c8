/*
 * Plays the ending scene. Text `word` and the exit button start three units below the view, and
 * `word` scrolls up one world unit per second until it is two units past the top edge. When `word`
 * comes within four units of the top, the button rises, and it becomes clickable at y ≥ 0.
 * flagButton quits the application.
 */
using UnityEngine;

public class L101M : MonoBehaviour {
	
	private float height;
	private float width;
	public Camera mainCamera;
	public GameObject backGround;
	public GameObject transition;
	public AudioClip[] ac = new AudioClip[2];
	public GameObject exitb;
	public GameObject word;
	public UnityEngine.UI.Button exit;
	
	void Start () {
		height = Screen.height;
		width = Screen.width;
		mainCamera.orthographicSize = height * 0.005f;
		backGround.transform.localScale = new Vector3(width / 384f, height / 640f, 1);
		transition.transform.localScale = new Vector3(width / 350f, height / 640f, 1);
		//transition
		iTween.MoveTo(transition, new Vector3(width / 80f, 0, 0), 1f);
		word.transform.position = new Vector3(0, -height * 0.005f - 3, 0);
		exitb.transform.position = new Vector3(0, -height * 0.005f - 3, 0);
	}
	
	void Update () {
		if(word.transform.position.y < height * 0.005f + 2){
			word.transform.position += new Vector3(0, Time.deltaTime, 0);
		}
		if(exitb.transform.position.y < 0){
			// On a 1280-pixel-high screen the top edge is 6.4, so the button starts moving once
			// `word` passes y 2.4.
			if(word.transform.position.y + 4 > height * 0.005f){
				exitb.transform.position += new Vector3(0, Time.deltaTime, 0);
				if(exitb.transform.position.y >= 0){
					exit.interactable = true;
				}
			}
		}
	}
	
	public void flagButton(){
		transform.GetComponent<AudioSource>().clip = ac[1];
		transform.GetComponent<AudioSource>().Play();
		Application.Quit();
	}
}
