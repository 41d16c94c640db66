using UnityEngine;

public class CoinMagnetism : MonoBehaviour
{
	private bool isMagnetised = false;
	private Transform target;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isMagnetised&&target)
		{
			// Moves the parent toward the first collider that entered, at 25 units per second.
			transform.parent.position = Vector3.MoveTowards(transform.position,target.position,Time.deltaTime*25f);
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{
		// Only the first trigger contact sets the target; later ones are ignored.
		if(!isMagnetised)
		{
			target = obj.transform;
			isMagnetised = true;
		}
	}
}
