/*
 * Tracks which of the ray objects r1 to r4 currently overlap this trigger, one slot each. Update
 * latches state to 1 once all four slots are filled, and any exit clears it. L11M reads state 1 as
 * level complete.
 */
using UnityEngine;

public class L11_power : MonoBehaviour
{
	private GameObject[] others=new GameObject[4];
	private byte state=0;
	public byte State
	{
		get {return state;}
	}
	void Start ()
	{
		// Starting with every slot empty means all four rays must enter after Start before state
		// can become 1.
		for(byte i=0;i<others.Length;i++) {
			others[i]=null;
		}
	}
	
	void Update ()
	{
		if(others[0]!=null&&
		   others[1]!=null&&
		   others[2]!=null&&
		   others[3]!=null&&
		   others[0].name=="r1"&&
		   others[1].name=="r2"&&
		   others[2].name=="r3"&&
		   others[3].name=="r4") {
			state=1;
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// Names other than r1 to r4 are ignored, so other overlapping objects never fill a slot.
		switch(other.gameObject.name)
		{
		case "r1":
			others[0]=other.gameObject;
			break;
		case "r2":
			others[1]=other.gameObject;
			break;
		case "r3":
			others[2]=other.gameObject;
			break;
		case "r4":
			others[3]=other.gameObject;
			break;
		}
	}
	/// <summary>
	/// Any exit resets state and empties the slot of what left, so that ray must enter again.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		state=0;
		for(byte i=0;i<others.Length;i++)
			if(others[i]==other.gameObject) others[i]=null;
	}
}
