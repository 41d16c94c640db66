using UnityEngine;

public class LockBlink : MonoBehaviour {

	public TweenColor tweenColor;
	public TweenScale tweenScale;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Rewinding both tweens first lets each call replay the blink from the start.
	/// </summary>
	public void TweenLock()
	{
		tweenColor.ResetToBeginning();
		tweenScale.ResetToBeginning();

		tweenColor.enabled = true;
		tweenScale.enabled = true;
	}
}
