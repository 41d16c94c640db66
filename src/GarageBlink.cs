using UnityEngine;

public class GarageBlink : MonoBehaviour
{
	/// <summary>Set when the garage should open on the first or second truck.</summary>
	public static bool bGarage1;
	public static bool bGarage2;
}
