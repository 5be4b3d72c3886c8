// The start: does the engine's part for the intro and the menu. It creates the objects each scene
// holds, holds a touch on the brain until the intro loads the menu, then runs the menu's first
// second, printing each scene that loads and the saved progress. PlayerPrefs are kept, so a second
// run skips the intro.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static GameObject Make(string name, params Type[] components)
	{
		return new GameObject(name, components);
	}

	static Camera MainCamera()
	{
		var cam = Make("Main Camera", typeof(Camera)).GetComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>The intro: the brain with its colliders and sound, the slot it turns into, the saved progress.</summary>
	public static start Intro()
	{
		MainCamera();
		Make("levelData", typeof(levelData));
		var brain = Make("brain", typeof(BoxCollider2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(start));
		var top = brain.GetComponent<BoxCollider2D>();
		top.size = new Vector2(0.02f, 0.02f);
		top.offset = new Vector2(0, 1.5f);
		brain.GetComponent<CircleCollider2D>().radius = 1;
		top.isTrigger = brain.GetComponent<CircleCollider2D>().isTrigger = true;
		// The slot above the brain: the box at its crown meets it once the brain is upright.
		var slot = Make("slot", typeof(BoxCollider2D));
		slot.transform.position = new Vector3(0, 1.5f, 0);
		slot.GetComponent<BoxCollider2D>().size = new Vector2(0.02f, 0.02f);
		var intro = brain.GetComponent<start>();
		intro.brain = brain;
		intro.ac = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		return intro;
	}

	/// <summary>The menu: five pages, the level grid of twenty buttons, the exit panel.</summary>
	public static menuControl Menu()
	{
		var menu = Make("menuControl", typeof(AudioSource), typeof(menuControl)).GetComponent<menuControl>();
		menu.mainCamera = MainCamera();
		menu.backGround = Make("backGround");
		menu.transition = Make("transition");
		menu.ac = new[] { new AudioClip(), new AudioClip() };
		menu.levels = Make("levels");
		menu.LR = Make("LR");
		menu.exit = Make("exit");
		menu.back = Make("back", typeof(RectTransform));
		for (int i = 0; i < 5; i++) menu.menu[i] = Make("menu" + (i + 1));
		for (int i = 0; i < 20; i++)
		{
			var button = Make("button" + (i + 1), typeof(RectTransform), typeof(Image), typeof(Button));
			Make("Text", typeof(RectTransform), typeof(Text)).transform.parent = button.transform;
			button.transform.parent = menu.levels.transform;
			menu.buttons[i] = button.GetComponent<Button>();
		}
		menu.sprite0 = new Sprite { name = "sprite0" };
		menu.sprite1 = new Sprite { name = "sprite1" };
		return menu;
	}
}

public static class Program
{
	public static void Main()
	{
		Console.WriteLine("scene: intro");
		var intro = Scenes.Intro();
		Host.Touch(Host.ScreenPoint(intro.transform.position));
		while (Host.lastLoadedLevel == null && Time.time < 30) Host.Step();
		Host.Release();
		Console.WriteLine("loaded: " + Host.lastLoadedLevel + " at " + Time.time.ToString("0.00") + " s");

		Host.Clear();
		Console.WriteLine("scene: menu");
		Scenes.Menu();
		Host.Run(1);
		foreach (var error in Host.errors) Console.WriteLine("error: " + error.Message);

		int open = 0, solved = 0;
		foreach (int state in levelData.levelState)
		{
			if (state == 1) open++;
			if (state == 2) solved++;
		}
		Console.WriteLine("saved progress (" + PlayerPrefs.path + "): Start = " + PlayerPrefs.GetInt("Start")
			+ ", levels open " + open + ", solved " + solved);
	}
}
