using UnityEngine;

/// <summary>
/// The game's shared state, kept in statics across scene loads. Lives on the "Cake" prefab that
/// CheckOneInstancePrefabs creates once.
/// </summary>
public class GlobalVars : MonoBehaviour
{
	public static int iCurrentLevel = -1;
	public static int iSelectedRider = -1;
	public static bool bRespawn;
	public static bool bCrushCars;
	public static bool bLongJump;
	public static bool bSuperTruck;
	public static int iLevelMoney;
	public static int crushTarget;
	public static int crushCurrent;
	public static int jumpTarget;
	public static int raceEndPos;
	public static float jumpCurrent;

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		// Music starts full; the main menu applies the stored level after its first frame.
		SoundEffects.fMusicLevel = 1f;
	}
}
