/*
 * Counts overlapping obstacle triggers, so VehicleController.bStuntCrash stays true until the last
 * obstacle is left.
 */
using UnityEngine;

public class StuntCheck : MonoBehaviour
{
    int triggerCount;

	void OnTriggerEnter (Collider obj)
	{
		if(obj.tag == "Obstacle")
		{
			++triggerCount;
			VehicleController.bStuntCrash = true;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if(obj.tag == "Obstacle")
		{
			--triggerCount;

			if(triggerCount <= 0)
			{
				VehicleController.bStuntCrash = false;
			}
		}
	}
}
