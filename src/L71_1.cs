/*
 * Sets State to 1 while touching a collider named bb1; leaving any collider resets it.
 */
using UnityEngine;

public class L71_1 : MonoBehaviour 
{
	byte state = 0; //0-outside target 1-inside target

	public byte State
	{
		get { return state; }
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.name == "bb1")
		{
			state = 1;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		state = 0;
	}
}
