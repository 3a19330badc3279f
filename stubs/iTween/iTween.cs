// Stand-in for iTween (Pixelplacement): tweens set up from a Hashtable, each a component on the object it moves.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	static readonly List<iTween> running = new List<iTween>();

	/// <summary>The name given by the "name" key, for StopByName.</summary>
	public string _name;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	DG.Tweening.Ease ease;
	Action<float> apply;
	Action startup;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(args.Length / 2);
		// The real iTween.Hash logs an error and returns null on an odd argument count; this stub
		// throws ArgumentException instead.
		if (args.Length % 2 != 0)
			throw new ArgumentException("iTween.Hash needs key and value pairs");
		for (int i = 0; i < args.Length - 1; i += 2)
			h.Add(args[i], args[i + 1]);
		return h;
	}

	/// <summary>Tweens a number from "from" to "to", handing each value to "onupdate" (a method name or an Action&lt;float&gt;).</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, args);
		float from = Convert.ToSingle(args["from"]);
		float to = Convert.ToSingle(args["to"]);
		t.apply = p => t.Callback("onupdate", from + (to - from) * p);
	}

	/// <summary>Moves the object to "position" (or "x"/"y"/"z"), in local space when "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, args);
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Transform tr = target.transform;
		Vector3 start = Vector3.zero, end = Vector3.zero;
		t.startup = () => {
			start = local ? tr.localPosition : tr.position;
			end = start;
			if (args.Contains("position"))
				end = args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"];
			if (args.Contains("x")) end.x = Convert.ToSingle(args["x"]);
			if (args.Contains("y")) end.y = Convert.ToSingle(args["y"]);
			if (args.Contains("z")) end.z = Convert.ToSingle(args["z"]);
		};
		t.apply = p => {
			Vector3 v = start + (end - start) * p;
			if (local)
				tr.localPosition = v;
			else
				tr.position = v;
		};
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		// The real iTween removes an older tween of the same kind on the same object when a new
		// one starts; this stub lets both run side by side.
		var t = target.AddComponent<iTween>();
		t.args = args;
		t._name = args.Contains("name") ? (string)args["name"] : null;
		// Only time, delay, name and easetype are read here. Keys the real iTween also honours,
		// such as speed, looptype or ignoretimescale, are ignored, and time always runs on
		// Time.deltaTime.
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		EaseType easeType = EaseType.easeOutExpo;
		if (args.Contains("easetype"))
			easeType = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
		t.ease = ToEase(easeType);
		running.Add(t);
		return t;
	}

	static DG.Tweening.Ease ToEase(EaseType e)
	{
		switch (e)
		{
			case EaseType.linear: return DG.Tweening.Ease.Linear;
			// The real iTween computes its own spring and punch curves; this stub maps them to the
			// nearest DOTween eases, so the motion differs.
			case EaseType.spring: return DG.Tweening.Ease.OutBack;
			case EaseType.punch: return DG.Tweening.Ease.OutElastic;
		}
		string n = e.ToString().Substring("ease".Length);
		return (DG.Tweening.Ease)Enum.Parse(typeof(DG.Tweening.Ease), n);
	}

	/// <summary>Calls the callback under key: an Action, or a method name sent to key+"target" (else this object).</summary>
	void Callback(string key, object value)
	{
		if (!args.Contains(key) || args[key] == null)
			return;
		object cb = args[key];
		if (cb is Action<float>)
		{
			((Action<float>)cb)(Convert.ToSingle(value));
			return;
		}
		if (cb is Action)
		{
			((Action)cb)();
			return;
		}
		GameObject receiver = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (value == null && args.Contains(key + "params"))
			value = args[key + "params"];
		if (receiver == null)
			return;
		if (value == null)
			receiver.SendMessage((string)cb, SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage((string)cb, value, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (elapsed == 0 && delay > 0)
		{
			delay -= Time.deltaTime;
			if (delay > 0)
				return;
		}
		if (startup != null)
		{
			startup();
			startup = null;
			Callback("onstart", null);
		}
		elapsed += Time.deltaTime;
		bool end = elapsed >= time;
		if (apply != null)
			apply(end ? 1f : DG.Tweening.EaseCurve.Evaluate(ease, elapsed / time));
		if (end)
		{
			running.Remove(this);
			Destroy(this);
			Callback("oncomplete", null);
		}
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	/// <summary>Stops every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (var t in running.ToArray())
			if (t == null || t.gameObject == target)
				StopOne(t);
	}

	public static void StopByName(string name)
	{
		foreach (var t in running.ToArray())
			if (t == null || t._name == name)
				StopOne(t);
	}

	static void StopOne(iTween t)
	{
		running.Remove(t);
		if (t != null)
			Destroy(t);
	}
}
