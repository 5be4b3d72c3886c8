/*
 * Reports state 1 while an object named h2 overlaps this ball, and resets to 0 when it exits.
 */
using UnityEngine;

public class L9_b2 : MonoBehaviour
{
	private byte state;
	public byte State
	{
		get {return state;}
	}
	void Start ()
	{
		state=0;
	}
	
	void Update ()
	{
		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name=="h2")
		{
			state=1;
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.name=="h2")
		{
			state=0;
		}
	}
}
