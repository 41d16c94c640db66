// Stand-ins for the services the game reaches and which cannot be had here: the ad banner, the web
// view, the store's billing and the platform's achievements. Each keeps what it was asked; the
// billing answers unpaid unless a test's own call says otherwise.
using System.Collections.Generic;
using UnityEngine;

public class AD_Banner : MonoBehaviour
{
	public bool bShown;

	public void ShowAd() { bShown = true; }
	public void HideAd() { bShown = false; }
}

public class WebViewScript : MonoBehaviour
{
	public bool bShown;

	public void ShowWebView() { bShown = true; }
	public void HideWebView() { bShown = false; }
}

/// <summary>The answer to a purchase comes in a later frame: done, and not paid.</summary>
public class IAPScript : MonoBehaviour
{
	public string sPendingSku;
	public bool bBound = true;
	bool bDone;
	bool bSuccess;
	/// <summary>Set by a test's own call only: the next purchase is answered paid.</summary>
	internal bool bAnswerPaid;

	public void PurchaseProduct(string sku) { sPendingSku = sku; }

	public void ResetPurchaseBools() { bDone = bSuccess = false; }

	public bool GetPurchaseDone() { return bDone; }

	public bool GetPurchaseSuccess() { return bSuccess; }

	public void UnbindOpenIAB() { bBound = false; }

	void Update()
	{
		if (sPendingSku != null)
		{
			sPendingSku = null;
			bSuccess = bAnswerPaid;
			bDone = true;
		}
	}
}

public enum eAchievements
{
	COLLECTOR,
	FOLLOW,
	MAXIMISE,
	AMPLIFICATION
}

public class AchievementsManager : MonoBehaviour
{
	public List<eAchievements> unlocked = new List<eAchievements>();
	public int iLevelsCompleted;

	public void UnlockAchievement(eAchievements achievement)
	{
		if (!unlocked.Contains(achievement))
			unlocked.Add(achievement);
	}

	public void CheckLevelCompleteAchievements() { iLevelsCompleted++; }
}
