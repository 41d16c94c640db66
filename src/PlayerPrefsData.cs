/*
 * Wraps PlayerPrefs with typed getters and setters for the saved game. Booleans are stored as the
 * ints 1 and 0, and per-truck values use a key with the truck index appended, so truck 2's boost
 * level lives under "BoostLevel2". Each increment reads the current value and writes back the sum.
 * Save asks PlayerPrefs to write everything set so far to storage.
 */
using UnityEngine;

/// <summary>
/// The saved game over PlayerPrefs: money, unlocked levels, owned trucks, their upgrade levels,
/// the free rewards and the audio levels.
/// </summary>
public class PlayerPrefsData : MonoBehaviour
{
	#region Money
	public int GetTotalMoney()
	{
		return PlayerPrefs.GetInt("TotalMoney", 0);
	}

	/// <summary>
	/// There is no bound, so a negative value subtracts and the total can drop below zero.
	/// </summary>
	public void IncrementTotalMoney(int value)
	{
		PlayerPrefs.SetInt("TotalMoney", GetTotalMoney() + value);
	}
	#endregion

	#region Levels
	/// <summary>
	/// Only raises the stored count: with 5 stored, a count of 3 leaves 5 and a count of 7 stores
	/// 7.
	/// </summary>
	public void SetUnlockedLevelCount(int count)
	{
		// Replaying an earlier level never locks later ones again.
		if(count > PlayerPrefs.GetInt("UnlockedLevels", 0))
		{
			PlayerPrefs.SetInt("UnlockedLevels", count);
		}
	}
	#endregion

	#region Free Rewards
	public bool GetFreeSuperTruck1Status()
	{
		// Any stored value other than 1 reads as false, and so does a missing key.
		return PlayerPrefs.GetInt("FreeSuperTruck1", 0) == 1;
	}

	public void SetFreeSuperTruck1Status(bool value)
	{
		PlayerPrefs.SetInt("FreeSuperTruck1", value ? 1 : 0);
	}

	public bool GetFreeSuperTruck2Status()
	{
		return PlayerPrefs.GetInt("FreeSuperTruck2", 0) == 1;
	}

	public void SetFreeSuperTruck2Status(bool value)
	{
		PlayerPrefs.SetInt("FreeSuperTruck2", value ? 1 : 0);
	}

	public bool GetFreeUpgradeStatus()
	{
		return PlayerPrefs.GetInt("FreeUpgrade", 0) == 1;
	}

	public void SetFreeUpgradeStatus(bool value)
	{
		PlayerPrefs.SetInt("FreeUpgrade", value ? 1 : 0);
	}
	#endregion

	#region Trucks
	/// <summary>
	/// The key is "RiderOwned" plus the index, so truck 3 is "RiderOwned3".
	/// </summary>
	public bool GetRiderOwnedStatus(int rider)
	{
		// Truck 0 costs nothing and is owned from the start.
		return PlayerPrefs.GetInt("RiderOwned" + rider, rider == 0 ? 1 : 0) == 1;
	}

	public void SetRiderOwnedStatus(int rider, bool value)
	{
		PlayerPrefs.SetInt("RiderOwned" + rider, value ? 1 : 0);
	}

	public int GetVehicleBoostLevel(int rider)
	{
		return PlayerPrefs.GetInt("BoostLevel" + rider, 0);
	}

	public int GetVehiclePowerLevel(int rider)
	{
		return PlayerPrefs.GetInt("PowerLevel" + rider, 0);
	}

	public int GetVehicleWheelLevel(int rider)
	{
		return PlayerPrefs.GetInt("WheelLevel" + rider, 0);
	}

	/// <summary>
	/// Adds by to the stored level with no cap, so repeated calls keep raising it.
	/// </summary>
	public void IncrementVehicleBoostLevel(int rider, int by)
	{
		PlayerPrefs.SetInt("BoostLevel" + rider, GetVehicleBoostLevel(rider) + by);
	}

	public void IncrementVehiclePowerLevel(int rider, int by)
	{
		PlayerPrefs.SetInt("PowerLevel" + rider, GetVehiclePowerLevel(rider) + by);
	}

	public void IncrementVehicleWheelLevel(int rider, int by)
	{
		PlayerPrefs.SetInt("WheelLevel" + rider, GetVehicleWheelLevel(rider) + by);
	}
	#endregion

	#region Audio
	public void SetMusicLevel(float level)
	{
		PlayerPrefs.SetFloat("MusicLevel", level);
	}

	public void SetSoundLevel(float level)
	{
		PlayerPrefs.SetFloat("SoundLevel", level);
	}
	#endregion

	/// <summary>
	/// Without this call, the values set above are not yet written to storage.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.Save();
	}
}
