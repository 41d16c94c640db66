/*
 * Each physics step rotates the first two entries of wheels by the real wheel's Rigidbody angular
 * velocity, passed as Euler angles, so the display wheels turn with it.
 */
using UnityEngine;

public class FakeWheels : MonoBehaviour
{
	public Transform realWheel;
	public Transform[] wheels;
	private float initialRealY;
	private float initialFakeY;
	private float initialX;
	private float initialZ;

	// Use this for initialization
	void Start ()
	{
		initialRealY = realWheel.transform.localPosition.y;
		initialFakeY = transform.localPosition.y;
		initialX = transform.localPosition.x;
		initialZ = transform.localPosition.z;
	}
	
	void FixedUpdate ()
	{
		wheels[0].Rotate(realWheel.GetComponent<Rigidbody>().angularVelocity);
		wheels[1].Rotate(realWheel.GetComponent<Rigidbody>().angularVelocity);
	}
}
