using UnityEngine;

public class StarAnim : MonoBehaviour
{
	/// <summary>The stars earned in the last finished level.</summary>
	public static int iStars;
}
