using UnityEngine;

/// <summary>
/// A rival truck's state as LevelManager sets it; the rivals' drive is not among these scripts.
/// </summary>
public class AIVehicleController : MonoBehaviour
{
	public bool bFinished;
	public bool isControllable;
	public Rigidbody body;
	public float speed;
}
