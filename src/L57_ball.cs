/*
 * Tracks a ball's run from the startB pad to the endB pad in state: 0 idle, 1 rolling after
 * leaving startB, 2 reached endB. The pads' sprite colours show progress, and other scripts read
 * or set the state through State.
 */
using UnityEngine;

public class L57_ball : MonoBehaviour {
	private byte state;		// 小球的状态，具体解释见下文。
	private float speed;	// 获得小球运动速度的模用以判断小球是否停下。

	// 获得场景里对象上的属性。
	public GameObject startB;
	public GameObject endB;
	public GameObject ball;

	// state的属性。
	public byte State
	{
		get{ return state; }
		set{ state = value; }
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// state为1的情况，小球从开始区域出发，且经过中间区域。
		if (state==1) {
			speed = ball.GetComponent<Rigidbody2D>().velocity.magnitude;
			// 若小球速度降为0.3，则小球滑到了中间某处停下了，变为初始状态等待下一次触发小球运动。
			if (speed<=0.3) {
				// Slowing to 0.3 or below before endB returns to idle and turns startB red again.
				state = 0;
				startB.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
			}
		}
	}

	// 进入图像碰撞触发器时的状态。
	void OnCollisionEnter2D(Collision2D other) {
		// 进入开始区域，则开始触发器变绿。
		if (other.gameObject.name == "startB") {
			startB.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
		}
		// 进入目标区域，且进入之前小球是运行状态的，则意味着小球顺利进入了目标区域。
		if (other.gameObject.name == "endB" && state==1) {
			// Only a ball that left startB counts; touching endB while idle changes nothing.
			state = 2;
			endB.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255); 
		}
	}
	
	// 离开时的状态。
	void OnCollisionExit2D(Collision2D other) {
		// 离开开始区域，state变为1，小球开始运动。
		if (other.gameObject.name == "startB") {
			state = 1;
		}
	}
}
