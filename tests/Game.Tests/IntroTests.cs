using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void FirstLaunchTurnsTheBrainUnderTheTouchAndLaterLaunchesSkipToTheMenu()
	{
		Scene.Reset();
		var intro = Scenes.Intro();
		Host.Run(0.5f);
		Assert.Equal(180, intro.transform.eulerAngles.z, 1);
		Host.Touch(Host.ScreenPoint(new Vector3(2, -4, 0)));
		Host.Run(0.5f);
		Assert.Equal(180, intro.transform.eulerAngles.z, 1);
		Host.Release();
		Host.Step();

		Host.Touch(Host.ScreenPoint(intro.transform.position));
		Host.Run(1);
		Assert.Equal(220, intro.transform.eulerAngles.z, 0);
		while (PlayerPrefs.GetInt("Start") == 0 && Time.time < 10) Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("Start"));
		Assert.True(Time.time > 5 && Time.time < 6.1f);
		float turned = intro.transform.eulerAngles.z;
		Host.Run(1.9f);
		Assert.Equal(turned, intro.transform.eulerAngles.z);
		Assert.Null(Host.lastLoadedLevel);
		Host.Run(0.2f);
		Assert.Equal("menu", Host.lastLoadedLevel);

		Host.Clear();
		intro = Scenes.Intro();
		Host.Run(1.1f);
		Assert.Equal("menu", Host.lastLoadedLevel);
		Assert.False(intro.GetComponent<BoxCollider2D>().isTrigger);
		Assert.False(intro.GetComponent<CircleCollider2D>().isTrigger);
		Assert.Empty(Host.errors);
	}
}
