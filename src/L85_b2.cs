/*
 * Lets one touch drag this circle sideways between x = -2.05 and 2.05, and counts hits on the l2
 * and r2 triggers that happen while the line sprite is green. The line is green only while its x
 * is within 0.43 of this object. Any frame it is red while count is below 2 resets count to 0 and
 * repaints both markers red, so both hits must happen while aligned. Once count reaches 2, the
 * next Update sets IsGuoguan and stops all further input handling.
 */
using UnityEngine;

public class L85_b2 : MonoBehaviour {
	byte count;
	Vector2 touchPos;
	Vector3 wp;
	bool isLock;
	bool isGuoguan=false;
	public GameObject line;
	public GameObject l2;
	public GameObject r2;

	public bool IsGuoguan{
		get{
			return isGuoguan;
		}
	}

	void Start () {
		count=0;
	}

	void Update () {
		if(!isGuoguan){
			if(count==2){
				isGuoguan=true;
			}else{
				if(Input.touchCount==1){
					wp=Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					touchPos=new Vector2(wp.x,wp.y);
					if(!isLock){
						// Dragging starts only when the touch lands on this object's own collider;
						// isLock then keeps following the finger off the circle until the touch
						// ends.
						if(GetComponent<CircleCollider2D>()==Physics2D.OverlapPoint(touchPos)){//发起碰撞检测
							isLock=true;
						}
					}
					if(isLock){
						if(touchPos.x<=2.05&&touchPos.x>=-2.05){
							transform.position=new Vector3(touchPos.x,transform.position.y,0);
						}
					}
					if(Input.GetTouch(0).phase==TouchPhase.Ended){
						isLock=false;
					}
				}


				if(Mathf.Abs(line.transform.position.x-transform.position.x)<0.43){
					line.GetComponent<SpriteRenderer>().color=new Color32(0,255,0,255);
				}else{
					line.GetComponent<SpriteRenderer>().color=new Color32(255,0,0,255);
				}

				if(count<2){
					// Color32 255 maps to 1.0, so r equals 1 exactly in the red state set just
					// above.
					if(line.GetComponent<SpriteRenderer>().color.r==1){
						l2.GetComponent<SpriteRenderer>().color=new Color32(255,0,0,255);
						r2.GetComponent<SpriteRenderer>().color=new Color32(255,0,0,255);
						count=0;
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.name=="l2"){
			if(line.GetComponent<SpriteRenderer>().color.g==1){
				l2.GetComponent<SpriteRenderer>().color=new Color32(0,255,0,255);
				if(count==1){
					count++;
				}else{
					count=1;
				}
			}
			// Every l2 contact pushes the object back to x = -2, whether or not it counted.
			transform.position=new Vector3(-2,transform.position.y,0);
		}else if(other.name=="r2"){
			if(line.GetComponent<SpriteRenderer>().color.g==1){
				r2.GetComponent<SpriteRenderer>().color=new Color32(0,255,0,255);
				if(count==1){
					count++;
				}else{
					count=1;
				}
			}
			transform.position=new Vector3(2,transform.position.y,0);
		}
	}
}
