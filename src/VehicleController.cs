using UnityEngine;
using System.Collections;

/// <summary>
/// The player's truck: the race and crash flags that other scripts read, the start of the race,
/// boost pick-ups and the blink after a respawn. The truck's drive is not among these scripts.
/// </summary>
public class VehicleController : MonoBehaviour
{
	public static bool isControllable;
	public static bool isReady;
	public static bool crash;
	public static bool crashed;
	public static bool bStuntCrash;
	public Rigidbody body;

	public void StartRace()
	{
		isControllable = true;
		GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelManager>().StartAIVehicles();
	}

	public void BoostPicked()
	{
		GameObject.FindGameObjectWithTag("GameController").GetComponent<InGameScript>().SetBoostBarValue(1);
	}

	public void BlinkVehicle()
	{
		StartCoroutine(Blink());
	}

	IEnumerator Blink()
	{
		// Off and on a few times, always ending visible.
		Renderer bodyRenderer = body.GetComponent<Renderer>();
		for(int i = 0; i < 4; i++)
		{
			bodyRenderer.enabled = false;
			yield return new WaitForSeconds(0.15f);
			bodyRenderer.enabled = true;
			yield return new WaitForSeconds(0.15f);
		}
	}
}
