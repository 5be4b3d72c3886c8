// Engine stand-in: the host side. It keeps the scene, steps frames on a simulated clock (Awake,
// Start, FixedUpdate, physics, Update, the contact pass, coroutines, tweens), feeds input and
// records what the scripts ask of the application. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly List<Finger> fingers = new List<Finger>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();

		/// <summary>Seconds one frame lasts.</summary>
		public static float frameTime = 0.02f;
		internal static double time;
		internal static int frame;

		/// <summary>Exceptions the scripts threw; the engine logs them and goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Every scene name passed to Application.LoadLevel, in order.</summary>
		public static readonly List<string> loadedLevels = new List<string>();
		public static string lastLoadedLevel { get { return loadedLevels.Count == 0 ? null : loadedLevels[loadedLevels.Count - 1]; } }
		public static bool quit;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		internal class Finger
		{
			public int id;
			public Vector2 position, delta;
			public TouchPhase phase;
		}

		/// <summary>Empties the scene and resets the clock, the input and what was recorded.</summary>
		public static void Clear()
		{
			objects.Clear(); routines.Clear(); toDestroy.Clear(); fingers.Clear();
			keysDown.Clear(); keysPressed.Clear(); errors.Clear(); loadedLevels.Clear();
			iTween.tweens.Clear();
			Physics2D.Reset();
			Input.acceleration = Vector3.zero;
			Input.compass = new Compass();
			Screen.width = 720; Screen.height = 1280;
			time = 0; frame = 0; quit = false;
		}

		public static void Step()
		{
			frame++;
			time += frameTime;
			keysDown.Clear();
			keysDown.UnionWith(keysPressed);
			keysPressed.Clear();

			var live = Behaviours();
			foreach (var b in live)
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			foreach (var b in live)
				if (b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (var b in live)
				if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "FixedUpdate");
			Physics2D.Simulate(frameTime);
			foreach (var b in live)
				if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
			Physics2D.Contacts();
			RunRoutines();
			iTween.Tick(frameTime);
			EndFrame();
		}

		/// <summary>Steps frames until that much simulated time has passed.</summary>
		public static void Run(float seconds)
		{
			double end = time + seconds - frameTime / 2;
			while (time < end) Step();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.Components.ToArray())
						if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length == args) { m = candidate; break; }
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message on the behaviour if its class declares it, as the engine does.</summary>
		internal static void Send(MonoBehaviour b, string message, object arg = null)
		{
			var m = FindMethod(b.GetType(), message, arg == null ? 0 : 1);
			if (m == null) return;
			try
			{
				var result = m.Invoke(b, arg == null ? null : new[] { arg });
				if (result is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { errors.Add(e.InnerException); }
		}

		/// <summary>Sends a message to every behaviour of an active object.</summary>
		internal static void SendAll(GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.Components.ToArray())
				if (c is MonoBehaviour m) Send(m, message, arg);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e) { errors.Add(e); return false; }
			r.frame = frame;
			r.until = r.body.Current is WaitForSeconds w ? time + w.seconds - 1e-6 : 0;
			return true;
		}

		static void RunRoutines()
		{
			foreach (var r in routines.ToArray())
			{
				if (!r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.frame < frame && time >= r.until && !Advance(r)) routines.Remove(r);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null) toDestroy.Add(obj);
		}

		static void EndFrame()
		{
			foreach (var obj in toDestroy)
			{
				if (obj is GameObject go) Remove(go);
				else if (obj is Component c && c.gameObject.Components.Remove(c))
				{
					c.destroyed = true;
					routines.RemoveAll(r => ReferenceEquals(r.owner, c));
				}
			}
			toDestroy.Clear();
			foreach (var f in fingers.ToArray())
			{
				if (f.phase == TouchPhase.Ended) fingers.Remove(f);
				else { f.phase = TouchPhase.Stationary; f.delta = Vector2.zero; }
			}
		}

		static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform) Remove(child.gameObject);
			go.destroyed = true;
			foreach (var c in go.Components) c.destroyed = true;
			objects.Remove(go);
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
		}

		/// <summary>Puts a finger down at a screen point, or moves it there if it is down.</summary>
		public static void Touch(Vector2 screenPoint, int finger = 0)
		{
			var f = fingers.Find(x => x.id == finger);
			if (f == null || f.phase == TouchPhase.Ended)
			{
				fingers.Remove(f);
				fingers.Add(new Finger { id = finger, position = screenPoint, phase = TouchPhase.Began });
				return;
			}
			f.delta = f.delta + (screenPoint - f.position);
			f.position = screenPoint;
			if (f.phase != TouchPhase.Began) f.phase = TouchPhase.Moved;
		}

		/// <summary>Lifts a finger: the next frame sees it Ended.</summary>
		public static void Release(int finger = 0)
		{
			var f = fingers.Find(x => x.id == finger);
			if (f != null) { f.phase = TouchPhase.Ended; f.delta = Vector2.zero; }
		}

		/// <summary>A key press: GetKeyDown is true for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		/// <summary>The screen point of a world point, seen by the scene's camera.</summary>
		public static Vector2 ScreenPoint(Vector3 world)
		{
			var cam = Camera.main;
			float unit = Screen.height / 2f / cam.orthographicSize;
			Vector3 c = cam.transform.position;
			return new Vector2((world.x - c.x) * unit + Screen.width / 2f, (world.y - c.y) * unit + Screen.height / 2f);
		}
	}
}
