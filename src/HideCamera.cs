using UnityEngine;

/// <summary>
/// On the interface camera: switching it off keeps the interface out of sight while the next scene
/// loads.
/// </summary>
public class HideCamera : MonoBehaviour
{
	public void Hide()
	{
		GetComponent<Camera>().enabled = false;
	}
}
