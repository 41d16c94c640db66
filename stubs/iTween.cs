// Stand-in for the iTween animation kit, which cannot be had here: MoveTo moves an object to the
// given axes over the given time, with linear easing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuart
	}

	Vector3 v3From;
	Vector3 v3To;
	float fTime;
	float fElapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Axes not given stay where they are.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.v3From = target.transform.position;
		tween.v3To = new Vector3(Axis(args, "x", tween.v3From.x), Axis(args, "y", tween.v3From.y), Axis(args, "z", tween.v3From.z));
		tween.fTime = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1;
	}

	static float Axis(Hashtable args, string axis, float current)
	{
		return args.ContainsKey(axis) ? System.Convert.ToSingle(args[axis]) : current;
	}

	void Update()
	{
		fElapsed += Time.deltaTime;
		float fFactor = fTime > 0 ? System.Math.Min(1, fElapsed / fTime) : 1;
		transform.position = v3From + (v3To - v3From) * fFactor;
		if (fFactor >= 1)
			Destroy(this);
	}
}
