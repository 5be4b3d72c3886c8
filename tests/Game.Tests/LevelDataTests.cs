using UnityEngine;
using Xunit;

public class LevelDataTests
{
	[Fact]
	public void FreshInstallOpensLevelOneAloneAndLaterStartsLoadWhatWasSaved()
	{
		Scene.Reset();
		Scene.Object("data").AddComponent<levelData>();
		Host.Step();
		for (int i = 1; i <= 101; i++)
		{
			Assert.Equal(i == 1 ? 1 : 0, PlayerPrefs.GetInt("Level_" + i));
			Assert.Equal(i == 1 ? 1 : 0, levelData.levelState[i - 1]);
		}

		PlayerPrefs.SetInt("Level_5", 2);
		Host.Clear();
		PlayerPrefs.path = PlayerPrefs.path;
		levelData.levelState = new int[101];
		Scene.Object("data").AddComponent<levelData>();
		Host.Step();
		Assert.Equal(2, levelData.levelState[4]);
		Assert.Equal(0, levelData.levelState[100]);
		Assert.Empty(Host.errors);
	}
}
