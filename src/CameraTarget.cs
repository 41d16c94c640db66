using UnityEngine;

public class CameraTarget : MonoBehaviour
{
	/// <summary>Where the camera starts for the current truck, set on each spawn.</summary>
	public static Vector3 v3InitialPosition;
}
