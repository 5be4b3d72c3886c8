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
		return (T)Build(typeof(T), name);
	}

	public static MonoBehaviour Build(Type type, string name = "manager")
	{
		var script = (MonoBehaviour)Object(name).AddComponent(type);
		Fill(script);
		return script;
	}

	/// <summary>The keypad's script on the numpad object, its fields filled.</summary>
	public static T Keypad<T>(GameObject numpad) where T : MonoBehaviour
	{
		var keyboard = numpad.AddComponent<T>();
		Fill(keyboard);
		typeof(T).GetField("numpad")?.SetValue(keyboard, numpad);
		return keyboard;
	}

	/// <summary>
	/// A keypad level played: the numpad opened, a wrong code typed and cleared, then the right one
	/// typed, which solves level n.
	/// </summary>
	public static T SolveByCode<T, K>(int n, string wrong, string right) where T : MonoBehaviour where K : MonoBehaviour
	{
		Reset();
		var level = Build<T>();
		var keypad = Keypad<K>(Field<GameObject>(level, "numpad"));
		Host.Step();
		Call(level, "keyButton");
		Code(keypad, wrong, right, n);
		return level;
	}

	/// <summary>A wrong code typed and cleared, then the right one, which solves level n.</summary>
	public static void Code(MonoBehaviour keypad, string wrong, string right, int n)
	{
		Enter(keypad, wrong);
		Assert.Equal("", Field<Text>(keypad, "text").text);
		Enter(keypad, right);
		Solved(n);
	}

	/// <summary>The code typed on the keypad's keys, then enter, as its buttons call them.</summary>
	public static void Enter(MonoBehaviour keyboard, string code)
	{
		foreach (char c in code) Call(keyboard, "key", c - '0');
		Call(keyboard, "key", 10);
		Host.Step();
	}

	/// <summary>A public method of a script, called as a button or the engine would.</summary>
	public static void Call(object script, string method, params object[] args)
	{
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, args);
	}

	static T Field<T>(object script, string name)
	{
		return (T)script.GetType().GetField(name).GetValue(script);
	}

	/// <summary>The pause menu of level n: open and close, replay, next (refused while locked), menu.</summary>
	public static void PauseMenu(Type manager, int n, Action<MonoBehaviour> setUp = null)
	{
		Reset();
		var script = Build(manager);
		var keyboard = manager.Assembly.GetType("L" + n + "_keyboard");
		if (keyboard != null && manager.GetField("numpad") != null)
			Fill(Field<GameObject>(script, "numpad").AddComponent(keyboard));
		setUp?.Invoke(script);
		Host.Step();
		var menu = Field<GameObject>(script, "menu");
		Call(script, "setButton");
		Host.Run(1.1f);
		Assert.Equal(0, menu.transform.position.x, 3);
		Call(script, "setButton");
		Host.Run(1.1f);
		Assert.True(menu.transform.position.x < -10, manager.Name);

		Call(script, "menuButton", 1);
		Host.Run(1.1f);
		Assert.Equal("level_" + n, Host.lastLoadedLevel);
		var notice = Field<Text>(script, "text");
		notice.text = "locked";
		Call(script, "menuButton", 2);
		Host.Step();
		Assert.True(notice.enabled, manager.Name);
		Assert.Equal("locked", notice.text);
		Host.Run(1.1f);
		Assert.False(notice.enabled, manager.Name);
		Assert.Equal("level_" + n, Host.lastLoadedLevel);
		levelData.levelState[n] = 1;
		Call(script, "menuButton", 2);
		Host.Run(1.1f);
		Assert.Equal("level_" + (n + 1), Host.lastLoadedLevel);
		Call(script, "menuButton", 3);
		Host.Run(1.1f);
		Assert.Equal("menu", Host.lastLoadedLevel);
		Assert.Empty(Host.errors);
	}

	public static void Fill(object script)
	{
		foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type type = field.FieldType;
			object value = field.GetValue(script);
			if (type.IsArray && Makes(type.GetElementType()))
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

	static bool Makes(Type type)
	{
		return type == typeof(GameObject) || type == typeof(Sprite) || type == typeof(AudioClip) || typeof(Component).IsAssignableFrom(type);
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
	public static void Tap(GameObject go) { Tap(go.transform.position); }

	/// <summary>A finger down at a world point and lifted again, a frame each.</summary>
	public static void Tap(Vector3 world)
	{
		Host.Touch(Host.ScreenPoint(world));
		Host.Step();
		Host.Release();
		Host.Step();
	}

	/// <summary>A finger held on a point for the given frames, then lifted.</summary>
	public static void Hold(Vector3 world, int frames)
	{
		Host.Touch(Host.ScreenPoint(world));
		for (int i = 0; i < frames; i++) Host.Step();
		Host.Release();
		Host.Step();
	}

	/// <summary>
	/// Tilts the phone so that the ball rolls to the point at no more than the given speed, easing
	/// off near it; push is what the level multiplies the tilt by as a force.
	/// </summary>
	public static void Tilt(GameObject ball, Vector3 to, float speed, float push)
	{
		var body = ball.GetComponent<Rigidbody2D>();
		for (int i = 0; i < 3000; i++)
		{
			Vector3 gap = to - ball.transform.position;
			if (gap.magnitude < 0.05f && body.velocity.magnitude < 0.1f) break;
			Vector3 wanted = gap * (System.Math.Min(speed, gap.magnitude * 2) / System.Math.Max(gap.magnitude, 1e-4f));
			Vector3 tilt = (wanted - (Vector3)body.velocity) / (push * Host.frameTime) * 0.5f;
			Input.acceleration = tilt.magnitude > 1 ? tilt / tilt.magnitude : tilt;
			Host.Step();
		}
		Input.acceleration = Vector3.zero;
	}

	/// <summary>A square trigger zone of that name, placed in its parent's space.</summary>
	public static GameObject Zone(string name, Vector3 at, float size, GameObject parent = null)
	{
		var go = Object(name, typeof(BoxCollider2D));
		go.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	/// <summary>Pieces in a row below the middle, each with its collider and script.</summary>
	public static GameObject[] Pieces(Type collider, params Type[] scripts)
	{
		var pieces = new GameObject[scripts.Length];
		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i] = Object("piece" + i, collider, scripts[i]);
			pieces[i].transform.position = new Vector3(-3 + i * 6f / (pieces.Length - 1), -3, 0);
			pieces[i].transform.localScale = new Vector3(0.4f, 0.4f, 1);
		}
		return pieces;
	}

	/// <summary>
	/// Drags every piece onto the zone of that name, zones in a row above the middle in reverse
	/// order; level n stays unsolved until the last piece is in.
	/// </summary>
	public static void Place(int n, GameObject[] pieces, params string[] zones)
	{
		for (int i = 0; i < pieces.Length; i++)
		{
			var zone = Zone(zones[i], new Vector3(3 - i * 6f / (pieces.Length - 1), 2, 0), 0.3f);
			Assert.Equal(0, levelData.levelState[n - 1]);
			Drag(pieces[i].transform.position, zone.transform.position);
		}
		Host.Step();
	}

	/// <summary>Plain objects, one a piece, where the pieces go once the level is solved.</summary>
	public static GameObject[] Bases(int count)
	{
		var bases = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			bases[i] = Object("base" + i);
			bases[i].transform.position = new Vector3(-3 + i, 4, 0);
		}
		return bases;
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

	/// <summary>The sorting order a level sets to show a sprite.</summary>
	public static int Order(GameObject go) { return go.GetComponent<SpriteRenderer>().sortingOrder; }

	/// <summary>A tap on green loads the next level after the transition.</summary>
	public static void LeaveByGreen(GameObject green, int n)
	{
		Tap(green);
		Host.Run(1.1f);
		Assert.Equal("level_" + (n + 1), Host.lastLoadedLevel);
		Assert.Empty(Host.errors);
	}
}
