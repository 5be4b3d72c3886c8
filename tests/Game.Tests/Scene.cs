// Builds what a scene would hold for a script, and plays input through the engine stand-in.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	/// <summary>An empty scene, a fresh save file, and every level locked.</summary>
	public static void Reset()
	{
		Host.Clear();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".txt");
		levelData.levelState = new int[101];
		UnityEngine.Random.InitState(7);
	}

	/// <summary>A camera as the scenes place it, ten units in front of the picture.</summary>
	public static Camera Camera()
	{
		var cam = new GameObject("mainCamera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>An object with what the scripts look up on any object: rect, sprite and sound.</summary>
	public static GameObject Object(string name, params Type[] more)
	{
		var go = new GameObject(name, typeof(RectTransform));
		foreach (var t in more) go.AddComponent(t);
		if (go.GetComponent<SpriteRenderer>() == null) go.AddComponent<SpriteRenderer>();
		if (go.GetComponent<AudioSource>() == null) go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>A child object under parent.</summary>
	public static GameObject Child(GameObject parent, string name, params Type[] more)
	{
		var go = Object(name, more);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>The script on its own object with a sound source, every public field filled as a scene would.</summary>
	public static T Build<T>(string name = "manager") where T : MonoBehaviour
	{
		var script = Object(name).AddComponent<T>();
		Fill(script);
		return script;
	}

	public static void Fill(object script)
	{
		foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			object value = field.GetValue(script);
			if (type.IsArray && Make(type.GetElementType(), field.Name + "0") != null)
			{
				var array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
				for (int i = 0; i < array.Length; i++)
					if (array.GetValue(i) == null) array.SetValue(Make(type.GetElementType(), field.Name + i), i);
				field.SetValue(script, array);
			}
			else if (value == null || value.Equals(null))
				field.SetValue(script, Make(type, field.Name));
		}
	}

	static object Make(Type type, string name)
	{
		if (type == typeof(Camera)) return Camera();
		if (type == typeof(GameObject))
		{
			var go = Object(name);
			if (name == "green") go.AddComponent<CircleCollider2D>();
			return go;
		}
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (type == typeof(Button))
		{
			var button = Object(name, typeof(Image), typeof(Button));
			Child(button, "Text", typeof(Text));
			return button.GetComponent<Button>();
		}
		if (type == typeof(Transform) || type == typeof(RectTransform)) return Object(name).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			var go = Object(name, type == typeof(SpriteRenderer) || type == typeof(AudioSource) ? new Type[0] : new[] { type });
			return typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
		}
		return null;
	}

	/// <summary>A finger down on the object and lifted again, a frame each.</summary>
	public static void Tap(GameObject go)
	{
		Host.Touch(Host.ScreenPoint(go.transform.position));
		Host.Step();
		Host.Release();
		Host.Step();
	}

	/// <summary>A finger down at from, moved to to over frames, lifted there.</summary>
	public static void Drag(Vector3 from, Vector3 to, int frames = 10)
	{
		Host.Touch(Host.ScreenPoint(from));
		Host.Step();
		for (int i = 1; i <= frames; i++)
		{
			Host.Touch(Host.ScreenPoint(Vector3.Lerp(from, to, (float)i / frames)));
			Host.Step();
		}
		Host.Release();
		Host.Step();
	}

	/// <summary>Level n solved: saved as 2, the next two opened, no script failed.</summary>
	public static void Solved(int n)
	{
		Assert.Empty(Host.errors);
		Assert.Equal(2, levelData.levelState[n - 1]);
		Assert.Equal(2, PlayerPrefs.GetInt("Level_" + n));
		for (int k = n + 1; k <= n + 2; k++)
		{
			Assert.Equal(1, levelData.levelState[k - 1]);
			Assert.Equal(1, PlayerPrefs.GetInt("Level_" + k));
		}
	}

	/// <summary>A tap on green loads the next level after the transition.</summary>
	public static void LeaveByGreen(GameObject green, int n)
	{
		Tap(green);
		Host.Run(1.1f);
		Assert.Equal("level_" + (n + 1), Host.lastLoadedLevel);
		Assert.Empty(Host.errors);
	}
}
