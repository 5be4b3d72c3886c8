// A small working replacement of the iTween plug-in: MoveTo, RotateTo, ScaleTo and RotateAdd move,
// turn or scale an object over the given seconds, frame by frame (linear easing). A new tween of
// the same kind on the same object replaces the running one; tweens on inactive objects wait.
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
	internal class Tween
	{
		public GameObject target;
		public string kind;
		public Vector3 from, to;
		public Quaternion fromRotation, toRotation;
		public float duration, elapsed;
	}

	internal static readonly List<Tween> tweens = new List<Tween>();

	static void Add(GameObject target, string kind, Vector3 from, Vector3 to, float time)
	{
		tweens.RemoveAll(t => t.target == target && t.kind == kind);
		var tween = new Tween { target = target, kind = kind, from = from, to = to, duration = time };
		if (kind == "rotate")
		{
			tween.fromRotation = target.transform.rotation;
			tween.toRotation = Quaternion.Euler(to);
		}
		tweens.Add(tween);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, "move", target.transform.position, position, time); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, "scale", target.transform.localScale, scale, time); }
	public static void RotateTo(GameObject target, Vector3 angles, float time) { Add(target, "rotate", Vector3.zero, angles, time); }
	public static void RotateAdd(GameObject target, Vector3 angles, float time) { Add(target, "add", Vector3.zero, angles, time); }

	internal static void Tick(float dt)
	{
		foreach (var t in tweens.ToArray())
		{
			if (!t.target) { tweens.Remove(t); continue; }
			if (!t.target.activeInHierarchy) continue;
			float before = t.elapsed;
			t.elapsed = System.Math.Min(t.duration, t.elapsed + dt);
			float k = t.duration <= 0 ? 1 : t.elapsed / t.duration;
			Transform tr = t.target.transform;
			switch (t.kind)
			{
				case "move": tr.position = Vector3.Lerp(t.from, t.to, k); break;
				case "scale": tr.localScale = Vector3.Lerp(t.from, t.to, k); break;
				case "rotate": tr.rotation = Quaternion.Slerp(t.fromRotation, t.toRotation, k); break;
				case "add": tr.Rotate(t.to * ((t.elapsed - before) / t.duration), Space.World); break;
			}
			if (t.elapsed >= t.duration) tweens.Remove(t);
		}
	}
}
