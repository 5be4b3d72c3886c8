using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the dice result for level 1 and saves progress once a six is rolled.
/// </summary>
public class L1M : MonoBehaviour
{
	private byte count = 0;  
	private int num;   
	
	private byte level;   
	public GameObject green;
	public GameObject saizi;
	public Animator anim;
	
	void Start () 
	{ 
		level = 1;
	}
	
	void Update ()
	{}
	
	/// <summary>
	/// Called with no visible caller, so this is likely an animation event. After 20 rolls the
	/// result is forced to 6, so the level can always be solved.
	/// </summary>
	void saiziNum()
	{
		count++;
		int num = Random.Range(1, 7);             
		if(count > 20)   
		{
			num = 6;
		}
	
		anim.SetInteger("num", num);
	
		if(num == 6)  
		{
			StartCoroutine(wait()); 
		}
	}
	
	IEnumerator wait()
	{
		// The half-second wait lets the six show before the win sound plays and the die is locked.
		yield return new WaitForSeconds (0.5f);  
		GetComponent<AudioSource>().Play();  
		// The die is disabled so no more rolls can change the result after a win, and the six is
		// set again in case a finger still on the die reset it during the wait.
		saizi.GetComponent<BoxCollider2D>().enabled = false;   
		anim.SetInteger("num", 6);
		if(levelData.levelState[level - 1] != 2)
		{
		   levelData.levelState[level - 1] = 2;
		   PlayerPrefs.SetInt("Level_" + level, 2); 
		}
		if(levelData.levelState[level] != 2)
		{
			levelData.levelState[level] = 1; 
		    PlayerPrefs.SetInt("Level_" + (level + 1), 1);
		}
		if(levelData.levelState[level + 1] != 2)
		{
			levelData.levelState[level + 1] = 1;
		    PlayerPrefs.SetInt("Level_" + (level + 2), 1);
		}
		green.GetComponent<SpriteRenderer>().sortingOrder = 0;
	}
}
