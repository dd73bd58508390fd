// Stands in for iTween: MoveTo, ScaleTo, RotateTo, PunchScale and StopByName, run by an iTween component on the moved object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	string type;
	Hashtable args;
	float elapsed;
	bool started, done;
	Vector3 from, to;

	public static Hashtable Hash(params object[] keysAndValues)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2) h[keysAndValues[i]] = keysAndValues[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchscale", args); }

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (!t.done && name == (string)t.args["name"]) t.Stop();
	}

	// Keys are case-insensitive, as in iTween; a new tween of the same kind replaces a running one.
	// Without "easetype" linear, the default ease (easeOutExpo) applies.
	static void Launch(GameObject target, string type, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLower()] = e.Value;
		foreach (iTween t in target.GetComponents<iTween>())
			if (!t.done && t.type == type) t.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = clean;
	}

	void Stop()
	{
		done = true;
		Destroy(this);
	}

	float Number(string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current()
	{
		if (type == "move") return transform.position;
		if (type == "rotate") return transform.localRotation.eulerAngles;
		return transform.localScale;
	}

	// The target: the whole vector ("position", "scale", "amount") or single axes ("x", "y", "z") over the current value.
	Vector3 Target()
	{
		string key = type == "move" ? "position" : type == "rotate" ? "rotation" : type == "scale" ? "scale" : "amount";
		if (args.Contains(key)) return (Vector3)args[key];
		Vector3 v = type == "punchscale" ? Vector3.zero : from;
		return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
	}

	static float Shortest(float a, float b)
	{
		return a + (((b - a) % 360f + 540f) % 360f - 180f);
	}

	// iTween's punch: a decaying wobble that is zero at both ends.
	static float Punch(float amplitude, float t)
	{
		return t <= 0f || t >= 1f ? 0f : amplitude * (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3f));
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		if (!started)
		{
			started = true;
			from = Current();
			to = Target();
			if (type == "rotate") to = new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z));
		}
		float time = Number("time", 1f);
		float p = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
		if (type == "punchscale")
		{
			transform.localScale = from + new Vector3(Punch(to.x, p), Punch(to.y, p), Punch(to.z, p));
		}
		else
		{
			bool linear = args.Contains("easetype") && args["easetype"].ToString() == "linear";
			Vector3 v = Vector3.Lerp(from, to, p >= 1f || linear ? p : 1f - (float)Math.Pow(2, -10 * p));
			if (type == "move") transform.position = v;
			else if (type == "rotate") transform.localRotation = Quaternion.Euler(v);
			else transform.localScale = v;
		}
		if (p < 1f) return;
		Stop();
		if (args.Contains("oncomplete"))
		{
			GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
