// Stands in for the iTween tweening library: MoveTo/MoveFrom/ScaleTo/ScaleFrom/RotateTo add an iTween
// component that eases the transform over frames, then sends "oncomplete" and removes itself.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each launch adds its own iTween component; after the delay, Update reads the start value once,
/// eases toward the end, then sets the end exactly, sends oncomplete and destroys the component.
/// Only time, delay, easetype, islocal, the position, scale or rotation value, x, y, z and the
/// oncomplete keys are read, so iTween's speed, looptype, onstart and onupdate arguments do nothing
/// in this stub, unlike the library.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only eleven of iTween's ease types exist in this stub; any other name, such as spring, makes
	/// Enum.Parse throw here, where the library accepts it.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeInCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInCirc,
		easeOutExpo,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutBounce,
	}

	private enum Kind { Move, Scale, Rotate }

	private Kind kind;
	private Hashtable args;
	private bool isLocal;
	private float time;
	private float delay;
	private EaseType easeType;
	private bool fromMode;
	private bool started;
	private float runTime;
	private Vector3 start;
	private Vector3 end;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool fromMode)
	{
		// Keys are read without regard to case ("easeType" and "easetype" alike).
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry entry in args) {
			lower[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = lower;
		tween.fromMode = fromMode;
		// Left out: world space, 1 second, no delay, easeOutExpo.
		tween.isLocal = lower["islocal"] != null && (bool)lower["islocal"];
		tween.time = lower["time"] != null ? Convert.ToSingle(lower["time"]) : 1f;
		tween.delay = lower["delay"] != null ? Convert.ToSingle(lower["delay"]) : 0f;
		object ease = lower["easetype"];
		tween.easeType = ease == null ? EaseType.easeOutExpo
			: ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : (EaseType)ease;
		if (fromMode) {
			// From: jump to the given value now and ease back to where the object was.
			tween.end = tween.Get();
			tween.Set(tween.Target(tween.end));
		}
	}

	private void Update()
	{
		runTime += Time.deltaTime;
		if (runTime < delay) {
			return;
		}
		if (!started) {
			started = true;
			start = Get();
			if (!fromMode) {
				end = Target(start);
			}
		}
		float t = runTime - delay;
		if (t >= time) {
			Set(end);
			Complete();
			return;
		}
		Set(start + (end - start) * Ease(easeType, t / time));
	}

	// The value the arguments ask for; axes they leave out keep those of `current`.
	private Vector3 Target(Vector3 current)
	{
		object whole = args[kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation"];
		Vector3 v = whole != null ? (Vector3)whole : current;
		if (args["x"] != null) v.x = Convert.ToSingle(args["x"]);
		if (args["y"] != null) v.y = Convert.ToSingle(args["y"]);
		if (args["z"] != null) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	private Vector3 Get()
	{
		switch (kind) {
		case Kind.Move: return isLocal ? transform.localPosition : transform.position;
		case Kind.Scale: return transform.localScale;
		default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	private void Set(Vector3 v)
	{
		switch (kind) {
		case Kind.Move:
			if (isLocal) transform.localPosition = v; else transform.position = v;
			break;
		case Kind.Scale:
			transform.localScale = v;
			break;
		default:
			if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
			break;
		}
	}

	private void Complete()
	{
		string method = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(method)) {
			GameObject receiver = args["oncompletetarget"] as GameObject;
			if (receiver == null) {
				receiver = gameObject;
			}
			receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	private static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type) {
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
		case EaseType.easeInQuart: return t * t * t * t;
		case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: {
			float u = t - 1f;
			return 1f + u * u * ((s + 1f) * u + s);
		}
		case EaseType.easeInOutBack: {
			const float s2 = s * 1.525f;
			float u = 2f * t;
			if (u < 1f) return u * u * ((s2 + 1f) * u - s2) / 2f;
			u -= 2f;
			return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
		}
		case EaseType.easeOutBounce:
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default: return t;
		}
	}
}
