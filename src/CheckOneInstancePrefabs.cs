/*
 * On each enable, spawns the globalVars and sound prefabs at the origin unless objects tagged Cake
 * or Sound already exist.
 */
using UnityEngine;

public class CheckOneInstancePrefabs : MonoBehaviour
{
	public GameObject globalVars;
	public GameObject sound;
	
	void OnEnable()
	{		
		if(!GameObject.FindGameObjectWithTag("Cake"))
		{
			Instantiate(globalVars,Vector3.zero,Quaternion.identity);
		}
		
		if(!GameObject.FindGameObjectWithTag("Sound"))
		{
			Instantiate(sound,Vector3.zero,Quaternion.identity);
		}
	}
}
