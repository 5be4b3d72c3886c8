using UnityEngine;

/// <summary>
/// Holds the unlock state of each level: 0 locked, 1 open, 2 solved. Index i-1 belongs to key
/// "Level_i".
/// </summary>
public class levelData : MonoBehaviour {

	public static int[] levelState =new int[101];

	void Start () {
		// i runs 1 to 101 to fill all 101 entries; a missing key is saved as 1 for the first level
		// and 0 for the rest, so a fresh install starts with only level 1 open.
		for (byte i = 1; i < 102; i++) {
			if (PlayerPrefs.HasKey ("Level_" + i)) {
				levelState [i-1] = PlayerPrefs.GetInt ("Level_" + i);
			} else {
				PlayerPrefs.SetInt ("Level_" + i, i == 1 ? 1 : 0);
				levelState[i-1] = PlayerPrefs.GetInt ("Level_" + i);
			}
		}
	}
}
