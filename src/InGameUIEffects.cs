/*
 * Animates a boost pickup: the icon flies from its start position to the boost bar in fixed
 * per-frame steps, and the player's vehicle is only told about the boost when the icon arrives.
 */
using UnityEngine;
using System.Collections;

public class InGameUIEffects : MonoBehaviour {

	///GameObject Boost Effect
	public GameObject boostIcon;
	public Transform boostBar;
	private Vector3 boostEffectSpeed;
	private Vector3 boostInitialPos;

	// Use this for initialization
	void Start () {
		boostInitialPos = boostIcon.transform.localPosition;
		// The step is 20 local units per frame toward the bar, so flight time depends on frame
		// rate; a distance of 200 units takes about ten frames.
		boostEffectSpeed = Vector3.Normalize(boostBar.localPosition - boostIcon.transform.localPosition) * 20f;
		boostIcon.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	}

	#region Item Collect Effect
	public void BoostCollected()
	{
		StartCoroutine(BoostEffect());
	}

	IEnumerator BoostEffect()
	{
		boostIcon.transform.localPosition = boostInitialPos;
		boostIcon.SetActive(true);
		boostIcon.transform.localScale = new Vector3(1, 1, 1);

		// Only x is compared, so the bar must lie right of the start point, otherwise the flight
		// is skipped entirely.
		while(boostIcon.transform.localPosition.x < boostBar.localPosition.x)
		{
			boostIcon.transform.localPosition += boostEffectSpeed;
			yield return null;
		}

		//while Vehicle Controller instance not instantiated
		while(!GameObject.FindGameObjectWithTag("Player"))
		{
			yield return null;
		}

		VehicleController vehicleController = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleController>();
		vehicleController.BoostPicked();
		// The scale drops to 0.5 while hidden, and the next run sets it back to 1.
		boostIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		boostIcon.SetActive(false);
	}
	#endregion
}
