/*
 * Counts how often this object's trigger meets each of four objects named arrow1 to arrow4, and
 * reports through Num whether all four have reached their counts. dir marks the arrow being
 * counted, count holds its consecutive hits and rightNum marks finished arrows. Update recomputes
 * num every frame for L39M to read.
 */
using UnityEngine;

public class L39_power : MonoBehaviour
{
	/// <summary>
	/// dir is 0 when no arrow is in progress, otherwise 1 to 4.
	/// </summary>
	byte dir, count, num;

	public GameObject power;

 	byte[] rightNum = new byte[4];

	public byte Num
	{
		get{ return num; }
	}

	void Update ()
	{
		check ();
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		switch (other.gameObject.name)
		{
		//第一个
		case "arrow1":
			// The required consecutive hits are 8 for arrow1, 3 for arrow2, 2 for arrow3 and 6 for
			// arrow4, and the arrows may be finished in any order. Hitting another arrow
			// mid-count, or a finished arrow, clears all progress; e.g. five arrow1 hits followed
			// by one arrow2 hit resets everything.
			if (dir == 0 || dir == 1)
			{
				//如果第一个没有设置的话，有点击
				if (rightNum [0] != 1)
				{
					dir = 1;
					count++;
					if (count == 8)
					{
						count = 0;
						dir = 0;
						rightNum [0] = 1;
					}
				}
				else
				{
					dir = 0;
					count = 0;
				for (byte i = 0; i < 4; i++)
				{
					rightNum [i] = 0;
				}
				}
			}
			else
			{
				dir = 0;
				count = 0;
				for (byte i = 0; i < 4; i++)
				{
					rightNum [i] = 0;
				}
			}
			break;
		//第二个
		case "arrow2":
			if (dir == 0 || dir == 2)
			{
				if (rightNum [1] != 1)
				{
					dir = 2;
					count++;
					if (count == 3)
					{
						count = 0;
						dir = 0;
						rightNum [1] = 1;
					}
				}
				else
				{
					dir = 0;
					count = 0;
					for (byte i = 0; i < 4; i++)
					{
						rightNum [i] = 0;
					}
				}
			}
			else
			{
				dir = 0;
				count = 0;
				for (byte i = 0; i < 4; i++)
				{
					rightNum [i] = 0;
				}
			}
			break;
		//第三个
		case "arrow3":
			if (dir == 0 || dir == 3)
			{
				if (rightNum [2] != 1)
				{
					dir = 3;
					count++;
					if (count == 2)
					{
						count = 0;
						dir = 0;
						rightNum [2] = 1;
					}
				}
				else
				{
					dir = 0;
					count = 0;
					for (byte i = 0; i < 4; i++)
					{
						rightNum [i] = 0;
					}
				}
			}
			else
			{
				dir = 0;
				count = 0;
				for (byte i = 0; i < 4; i++)
				{
					rightNum [i] = 0;
				}
			}
			break;
		//第四个
		case "arrow4":
			if (dir == 0 || dir == 4)
			{
				if (rightNum [3] != 1)
				{
					dir = 4;
					count++;
					if (count == 6)
					{
						count = 0;
						dir = 0;
						rightNum [3] = 1;
					}
				}
				else
				{
					dir = 0;
					count = 0;
					for (byte i = 0; i < 4; i++)
					{
						rightNum [i] = 0;
					}
				}
			}
			else
			{
				dir = 0;
				count = 0;
				for (byte i = 0; i < 4; i++)
				{
					rightNum [i] = 0;
				}
			}
			break;
		}

		//播放声音和动画
		transform.GetComponent<AudioSource>().Play ();
		// Every trigger, even one with an unlisted name, plays the sound and sends the object back
		// to the origin.
		iTween.MoveTo (power, new Vector3 (0, 0, 0), 0.5f);
	}

	//检查是否全部正确
	void check ()
	{
		// num is 1 only while all four entries are 1; a reset after completion sets it back to 0
		// on the next frame.
		for (byte index = 0; index < rightNum.Length; index++)
		{
			if (rightNum [index] != 1)
			{
				num = 0;
				return ;
			}
		}
		num = 1;
	}
}
