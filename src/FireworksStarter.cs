using UnityEngine;

/// <summary>
/// The finish line's fireworks: each child holds one particle system.
/// </summary>
public class FireworksStarter : MonoBehaviour
{
	public void StopFireworks()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
		}
	}
}
