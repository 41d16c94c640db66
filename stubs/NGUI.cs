// Stand-in for the NGUI interface kit, which cannot be had here: the widgets keep their text, value
// and visibility, and the tweens move their value over time. Nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
	/// <summary>What the slider calls when a finger drags it, as set in the inspector.</summary>
	public Action onChange;
}

public class UITexture : MonoBehaviour
{
}

/// <summary>While enabled, waits delay seconds, moves from from to to over duration seconds, then switches itself off.</summary>
public abstract class UITweener<T> : MonoBehaviour
{
	public T from;
	public T to;
	public float duration = 1;
	public float delay;
	float fElapsed;

	protected abstract T Lerp(float factor);
	protected abstract void Apply(T value);

	public void ResetToBeginning()
	{
		fElapsed = 0;
		Apply(from);
	}

	void Update()
	{
		fElapsed += Time.deltaTime;
		if (fElapsed < delay)
			return;
		float fFactor = duration > 0 ? Math.Min(1, (fElapsed - delay) / duration) : 1;
		Apply(Lerp(fFactor));
		if (fFactor >= 1)
			enabled = false;
	}
}

public class TweenPosition : UITweener<Vector3>
{
	protected override Vector3 Lerp(float factor) { return from + (to - from) * factor; }
	protected override void Apply(Vector3 value) { transform.localPosition = value; }
}

public class TweenScale : UITweener<Vector3>
{
	protected override Vector3 Lerp(float factor) { return from + (to - from) * factor; }
	protected override void Apply(Vector3 value) { transform.localScale = value; }
}

/// <summary>No widget draws here, so the tweened color is kept on the tween itself.</summary>
public class TweenColor : UITweener<Color>
{
	public Color color;

	protected override Color Lerp(float factor)
	{
		return new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor, from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	protected override void Apply(Color value) { color = value; }
}
