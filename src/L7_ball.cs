using UnityEngine;

/// <summary>
/// Records whether the ball has hit the object named "green"; L7M reads State to detect the win.
/// </summary>
public class L7_ball : MonoBehaviour {

	byte state;
	public byte State{
		set{state=value;}
		get{return state;}
	}

	// Use this for initialization
	void Start () {
		state = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.name == "green") {
			// The object name must be exactly "green" in the scene.
			state = 1;
		}
	}
}
