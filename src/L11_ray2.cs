/*
 * Does for the green sprite what the red ray does for red. Its ray lengthens each frame until it
 * touches a trigger, and contact with green raises that sprite's green channel frame by frame
 * until it reaches 1. laButton hides or restores the ray.
 */
using UnityEngine;

public class L11_ray2 : MonoBehaviour
{
	public GameObject ray,green;
	private byte change,isOff=1,state=1;
	public byte IsOff
	{
		get {
			return isOff;
		}
	}
	void Start ()
	{
	}
	
	void Update ()
	{
		// Growth is counted per frame, not per second, so the ray lengthens faster at higher frame
		// rates.
		if(state==1) {
			ray.transform.localScale+=new Vector3(0f,0.05f);
		}
		if(change==1) {
			if(green.GetComponent<SpriteRenderer>().color.g<1) {
				green.GetComponent<SpriteRenderer>().color+=new Color32(0,1,0,0);
			}
		}
	}
	public void laButton()
	{
		GetComponent<AudioSource>().Play();
		if (isOff == 0) {
			isOff = 1;
			ray.GetComponent<SpriteRenderer>().enabled=true;
			ray.GetComponent<BoxCollider2D>().enabled=true;
			state=1;
		} else {
			isOff = 0;
			ray.GetComponent<SpriteRenderer>().enabled=false;
			ray.GetComponent<BoxCollider2D>().enabled=false;
			// Turning the ray off clears change, so green stops brightening while the ray is
			// hidden.
			state=0;change=0;
			ray.transform.localScale=new Vector3(0.05f,0.05f,0f);
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// Any trigger contact stops growth, not only contact with green.
		state=0;
		if(other.gameObject.name=="green") {
			change=1;
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		state=1;
	}
}
