// Stand-in for the engine's standard SmoothFollow camera script: it keeps the camera distance
// behind (-z) and height above its target, without smoothing.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;

	void LateUpdate()
	{
		if (target)
			transform.position = target.position + new Vector3(0, height, -distance);
	}
}
