/*
 * Tests of the garage menu: each sets saved money or ownership in PlayerPrefs, loads
 * SelectionMenu, calls PlayerSelection's actions and then checks the shown UI, the saved data,
 * sounds, effects and achievements. The base class's Find gives null for objects not active in the
 * hierarchy, so Assert.Null means hidden or gone. Wait runs 0.02-second frames so that coroutines
 * and tweens move on.
 */
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
	/// <summary>
	/// Sets the money first, loads SelectionMenu and runs the given seconds of frames before the
	/// script on the Garage object is returned.
	/// </summary>
	PlayerSelection Garage(int money, float seconds = 0.5f)
	{
		PlayerPrefs.SetInt("TotalMoney", money);
		Load("SelectionMenu", seconds);
		return Find("Garage").GetComponent<PlayerSelection>();
	}

	[Fact]
	public void BrowsingShowsEachTruckWithItsPriceLockAndUpgrades()
	{
		PlayerSelection garage = Garage(0);
		Assert.NotNull(Find("Garage/Truck0"));
		Assert.False(Find("UI/ArrowLeft").GetComponent<UITexture>().enabled);
		Assert.NotNull(Find("UI/Play"));
		Assert.Null(Find("UI/Lock"));
		garage.NextRider();
		Wait(0.5f);
		Assert.Null(Find("Garage/Truck0"));
		Assert.NotNull(Find("Garage/Truck1"));
		Assert.Equal("3500", Text("UI/BikePrice"));
		Assert.NotNull(Find("UI/Lock"));
		Assert.NotNull(Find("UI/Buy"));
		Assert.Null(Find("UI/Play"));
		Assert.Equal("$ 500", Text("BoostUpgrade/Price"));
		Assert.NotNull(Find("BoostUpgrade/Levels/Levels0"));
		Assert.Equal(0, Find("Garage").transform.position.y);
		// Four steps from the first truck reach Truck4, priced 0.99; a fifth reaches Truck5,
		// priced 1.99, with the right arrow off, and a sixth stays on Truck5.
		garage.NextRider();
		garage.NextRider();
		garage.NextRider();
		Assert.Equal("0.99", Text("UI/BikePrice"));
		Assert.Equal(23.21f, Camera.main.transform.position.z);
		garage.NextRider();
		Assert.Equal("1.99", Text("UI/BikePrice"));
		Assert.False(Find("UI/ArrowRight").GetComponent<UITexture>().enabled);
		garage.NextRider();
		Assert.NotNull(Find("Garage/Truck5"));
	}

	[Fact]
	public void EnoughMoneyBuysTheTruckAndTooLittleShowsNoMoney()
	{
		PlayerPrefs.SetInt("RiderOwned1", 1);
		PlayerPrefs.SetInt("RiderOwned2", 1);
		PlayerSelection garage = Garage(16000);
		garage.NextRider();
		garage.SelectRider();
		Assert.Equal(1, GlobalVars.iSelectedRider);
		garage.NextRider();
		garage.NextRider();
		// 16000 less 15000 for the third truck leaves 1000, and buying also selects that truck.
		garage.Buy();
		Assert.Equal(1000, Prefs.GetTotalMoney());
		Assert.Equal("1000", Text("UI/TotalMoney"));
		Assert.True(Prefs.GetRiderOwnedStatus(3));
		Assert.Equal(3, GlobalVars.iSelectedRider);
		Assert.Contains(eAchievements.FOLLOW, Achievements.unlocked);
		Assert.NotNull(Find("UI/FireworksL"));
		Wait(1.3f);
		Assert.Null(Find("UI/FireworksL"));
		garage.PrevRider();
		garage.PrevRider();
		// With 1000 left this Buy is refused: NoMoney appears and the total is untouched.
		garage.Buy();
		Assert.NotNull(Find("UI/NoMoney"));
		Assert.Equal(1000, Prefs.GetTotalMoney());
	}

	[Fact]
	public void SuperTruckStaysLockedUnpaidAndIsOwnedOncePaid()
	{
		PlayerSelection garage = Garage(0);
		for (int i = 0; i < 4; i++)
			garage.NextRider();
		garage.Buy();
		Wait(0.1f);
		Assert.False(Prefs.GetRiderOwnedStatus(4));
		Assert.NotNull(Find("UI/Lock"));
		// The first Buy, with no paid answer, leaves the super truck locked and bBound false;
		// setting bAnswerPaid makes the next Buy grant it.
		Assert.False(Controller<IAPScript>().bBound);
		Controller<IAPScript>().bAnswerPaid = true;
		garage.Buy();
		Wait(0.1f);
		Assert.True(Prefs.GetRiderOwnedStatus(4));
		Assert.Null(Find("UI/Lock"));
		Assert.True(GlobalVars.bSuperTruck);
		Assert.Contains(eAchievements.COLLECTOR, Achievements.unlocked);
	}

	[Fact]
	public void UpgradeTakesItsPriceRaisesTheLevelAndPlaysItsEffect()
	{
		PlayerSelection garage = Garage(1000);
		garage.UpgradeBoost();
		Assert.Equal(1, Prefs.GetVehicleBoostLevel(0));
		// The first boost level takes 250 (1000 down to 750), while the price label reads 500.
		Assert.Equal(750, Prefs.GetTotalMoney());
		Assert.Equal("$ 500", Text("BoostUpgrade/Price"));
		Assert.NotNull(Find("BoostUpgrade/Levels/Levels1"));
		Assert.True(Find("Truck0/BoostFx/BoostFx0").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Sound.bikeSounds[4].isPlaying);
		Assert.Contains(eAchievements.AMPLIFICATION, Achievements.unlocked);
		garage.UpgradeWheel();
		EllipsoidParticleEmitter emitter = Find("Truck0/WheelFx/WheelFx0").GetComponent<EllipsoidParticleEmitter>();
		Assert.True(emitter.emit);
		Assert.True(Sound.otherSounds[6].isPlaying);
		// After 1.1 seconds the wheel emitter and the boost particles have both stopped.
		Wait(1.1f);
		Assert.False(emitter.emit);
		Assert.False(Find("Truck0/BoostFx/BoostFx0").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void UpgradedPartShowsOnTheLastUpgradableTruck()
	{
		PlayerPrefs.SetInt("RiderOwned3", 1);
		PlayerSelection garage = Garage(5000);
		for (int i = 0; i < 3; i++)
			garage.NextRider();
		garage.UpgradePower();
		Assert.NotNull(Find("Truck3/Engine/Engine1"));
		Assert.Null(Find("Truck3/Engine/Engine0"));
	}

	[Fact]
	public void UpgradeIsRefusedWhenNotOwnedTooPoorOrAtTheTop()
	{
		// Power at 3 is refused as the top, and wheel with only 200 money stays at 0; each refusal
		// plays menu sound 3, which is stopped so the next check sees a fresh play.
		PlayerPrefs.SetInt("PowerLevel0", 3);
		PlayerSelection garage = Garage(200);
		garage.UpgradePower();
		Assert.Equal(3, Prefs.GetVehiclePowerLevel(0));
		Assert.True(Sound.menuSounds[3].isPlaying);
		Sound.menuSounds[3].Stop();
		garage.UpgradeWheel();
		Assert.Equal(0, Prefs.GetVehicleWheelLevel(0));
		Assert.Equal(200, Prefs.GetTotalMoney());
		Assert.True(Sound.menuSounds[3].isPlaying);
		Sound.menuSounds[3].Stop();
		// Truck1 is not owned, so even with 10000 more money its boost is refused.
		garage.NextRider();
		Prefs.IncrementTotalMoney(10000);
		garage.UpgradeBoost();
		Assert.Equal(0, Prefs.GetVehicleBoostLevel(1));
		Assert.True(Sound.menuSounds[3].isPlaying);
	}

	[Fact]
	public void FreeUpgradeCostsNothingOnceAndMaximiseAtTheTop()
	{
		PlayerPrefs.SetInt("FreeUpgrade", 1);
		PlayerPrefs.SetInt("PowerLevel0", 3);
		PlayerPrefs.SetInt("BoostLevel0", 3);
		PlayerPrefs.SetInt("WheelLevel0", 2);
		PlayerSelection garage = Garage(0);
		// The free upgrade shows a price of 0, is used up by one upgrade, and the label then shows
		// 1000.
		Assert.Equal("$ 0", Text("WheelUpgrade/Price"));
		garage.UpgradeWheel();
		Assert.Equal(3, Prefs.GetVehicleWheelLevel(0));
		Assert.False(Prefs.GetFreeUpgradeStatus());
		Assert.Equal(0, Prefs.GetTotalMoney());
		Assert.Contains(eAchievements.MAXIMISE, Achievements.unlocked);
		Assert.Equal("$ 1000", Text("WheelUpgrade/Price"));
	}

	[Fact]
	public void NewTruckTheMoneyBuysIsOffered()
	{
		PlayerSelection garage = Garage(7500);
		Assert.NotNull(Find("UI/NewTruck"));
		garage.NewTruckAvailable();
		Assert.Null(Find("UI/NewTruck"));
		Assert.NotNull(Find("Garage/Truck1"));
		Assert.Equal("3500", Text("UI/BikePrice"));
	}

	[Fact]
	public void LockBlinkReplaysBothTweensFromTheStart()
	{
		PlayerSelection garage = Garage(0);
		garage.NextRider();
		LockBlink blink = Find("UI/Lock").GetComponent<LockBlink>();
		blink.TweenLock();
		Wait(0.6f);
		// After 0.6 seconds both tweens have ended at scale 1.3 and green 0; a second TweenLock
		// re-enables them and resets both to 1.
		Assert.False(blink.tweenScale.enabled);
		Assert.Equal(1.3f, blink.tweenScale.transform.localScale.x);
		Assert.Equal(0f, blink.tweenColor.color.g);
		blink.TweenLock();
		Assert.True(blink.tweenScale.enabled && blink.tweenColor.enabled);
		Assert.Equal(1f, blink.tweenScale.transform.localScale.x);
		Assert.Equal(1f, blink.tweenColor.color.g);
	}
}
