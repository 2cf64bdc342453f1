// Stand-in for the iTween animation library: MoveTo and ScaleTo really move and scale the object
// over their time (after their delay) in the engine's frame loop, and then send "oncomplete" to
// "oncompletetarget" (the moved object when none is given). Every ease runs as a straight line.
// A new move or scale of an object replaces the one it is making.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInOutCubic, easeInQuint, easeInSine, easeOutBounce, linear }
	public enum LoopType { none }

	Hashtable args;
	bool scale, local, begun;
	float elapsed, delay, time;
	Vector3[] points;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Hash("scale", scale, "time", time), true); }

	public static void Stop(GameObject target)
	{
		foreach (Component c in target.components.ToArray())
			if (c is iTween tween) { tween.args = null; Destroy(tween); }
	}

	// A new move ends the move the object is making, and a new scale its scaling.
	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		foreach (Component c in target.components.ToArray())
			if (c is iTween running && running.args != null && running.scale == scale) { running.args = null; Destroy(running); }
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.scale = scale;
		tween.local = args["islocal"] is bool b && b;
		tween.time = args["time"] is float t ? t : 1f;
		tween.delay = args["delay"] is float d ? d : 0f;
	}

	Vector3 Current
	{
		get { return scale ? transform.localScale : local ? transform.localPosition : transform.position; }
		set
		{
			if (scale) transform.localScale = value;
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		if (args == null) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			Vector3[] path = args["path"] as Vector3[];
			Vector3 end = (Vector3)(args[scale ? "scale" : "position"] ?? Current);
			points = path ?? new[] { Current, end };
		}
		float progress = time <= 0 ? 1 : (elapsed - delay) / time;
		if (progress < 1)
		{
			float along = progress * (points.Length - 1);
			int leg = (int)along;
			Current = Vector3.Lerp(points[leg], points[leg + 1], along - leg);
			return;
		}
		Current = points[points.Length - 1];
		Hashtable done = args;
		args = null;
		Destroy(this);
		if (done["oncomplete"] is string message)
		{
			GameObject receiver = done["oncompletetarget"] as GameObject;
			(receiver ? receiver : gameObject).SendMessage(message);
		}
	}
}
