/*
 * Runs levels through the shared GameTest helpers and checks race, crush and long-jump play by
 * visible results: HUD objects found by path, label texts, static flags, stored prefs and the
 * loaded scene name. Each test loads a level with Level, then drives it by calling controller
 * methods directly, by reflection, or through Program.Run commands. It then advances time with
 * Wait before asserting. Waits often come in pairs around one moment, such as 1.9 and 2.1 s around
 * a two-second delay, so a single test checks both sides of a timer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// The tag lookup runs again on every read, so after a respawn this returns the new truck
	/// rather than the destroyed one.
	/// </summary>
	static GameObject Truck { get { return GameObject.FindGameObjectWithTag("Player"); } }

	static void MoveBody(GameObject vehicle, float x)
	{
		// Only the first child moves, and the tests read its x for progress, rank, jump distance
		// and the respawn point. Setting a child's world position leaves the root's own position
		// unchanged.
		vehicle.transform.GetChild(0).position = new Vector3(x, 0, 0);
	}

	[Fact]
	public void CountdownStartsTheRaceAboutThreeSecondsIn()
	{
		Level(3);
		Assert.NotNull(Find("Countdown/3"));
		Assert.Equal("3", Text("InGame/Level"));
		Assert.True(Sound.gameBGM.isPlaying);
		Assert.False(Find("Ads").GetComponent<AD_Banner>().bShown);
		Wait(1);
		Assert.NotNull(Find("Countdown/2"));
		Assert.Null(Find("Countdown/3"));
		Wait(2);
		Assert.NotNull(Find("Countdown/GO"));
		// At exactly 3 s GO is on screen but control is still off. The 0.2 s wait that follows
		// brackets the moment control is handed over.
		Assert.False(VehicleController.isControllable);
		Wait(0.2f);
		Assert.True(VehicleController.isControllable);
		// Rivals are every root object carrying an AIVehicleController. All four must be
		// controllable and have zero drag once the race starts.
		AIVehicleController[] rivals = EngineHost.Roots.Select(o => o.GetComponent<AIVehicleController>()).Where(r => r != null).ToArray();
		Assert.Equal(4, rivals.Length);
		Assert.All(rivals, r => Assert.True(r.isControllable && r.body.drag == 0));
		Wait(1.1f);
		// By 4.3 s in total (1 + 2 + 0.2 + 1.1) the countdown panel has been removed.
		Assert.Null(Find("HUD/Countdown"));
	}

	[Fact]
	public void PausingHaltsTheCountdown()
	{
		Level(1, 1.5f);
		Controller<InGameScript>().Pause();
		Wait(3);
		// Without the pause, three more seconds would have run the countdown past GO, so still
		// showing 2 proves it halted.
		Assert.NotNull(Find("Countdown/2"));
		Assert.False(VehicleController.isControllable);
	}

	[Fact]
	public void ControlButtonsSetAndClearTheirFlags()
	{
		Level(1);
		InGameScript game = Controller<InGameScript>();
		foreach (string control in new[] { "Accelerate", "Brake", "FlipBack", "FlipFront", "Stunt1", "Stunt2", "Stunt3", "Boost" })
		{
			// Members are looked up by name, so each control needs a public PressX, ReleaseX and
			// bool field bX on InGameScript. If one is missing, the lookup returns null and the
			// call throws.
			typeof(InGameScript).GetMethod("Press" + control).Invoke(game, null);
			Assert.True((bool)typeof(InGameScript).GetField("b" + control).GetValue(game));
			typeof(InGameScript).GetMethod("Release" + control).Invoke(game, null);
			Assert.False((bool)typeof(InGameScript).GetField("b" + control).GetValue(game));
		}
	}

	[Fact]
	public void PauseMenuStopsTimeAndLeadsBackOrHome()
	{
		Level(1);
		InGameScript game = Controller<InGameScript>();
		// The first Escape pauses: time stops, the pause panel replaces the in-game HUD, game
		// music stops and the banner shows. The second Escape undoes each of these.
		Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Find("HUD/Pause"));
		Assert.Null(Find("HUD/InGame"));
		Assert.False(Sound.gameBGM.isPlaying);
		Assert.True(Find("Ads").GetComponent<AD_Banner>().bShown);
		Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Find("HUD/InGame"));
		Assert.False(Find("Ads").GetComponent<AD_Banner>().bShown);
		game.Pause();
		// Settings opened from pause play menu music, and leaving them returns to the pause panel
		// with that music stopped again.
		game.ClickSettingsFromPause();
		Assert.NotNull(Find("HUD/Settings"));
		Assert.True(Sound.menuBGM.isPlaying);
		game.ExitSettings();
		Assert.NotNull(Find("HUD/Pause"));
		Assert.False(Sound.menuBGM.isPlaying);
		game.ClickSettingsFromPause();
		// Escape inside settings reached from pause goes to the main menu, and time must be
		// running again there.
		Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartReloadsTheSameLevelRunning()
	{
		Level(2);
		Controller<InGameScript>().IncrementCurrentMoney(50);
		Controller<InGameScript>().Pause();
		// R while paused restarts the level. The 50 earned is dropped, not banked, both on screen
		// and in the stored total.
		Key(KeyCode.R);
		Wait(0.1f);
		Assert.Equal("Level_2", Application.loadedLevelName);
		Assert.Equal("$ 0", Text("InGame/Money"));
		Assert.Equal(0, Prefs.GetTotalMoney());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CompletedLevelBanksTheMoneyAfterTwoSeconds()
	{
		Level(3);
		InGameScript game = Controller<InGameScript>();
		game.IncrementCurrentMoney(120);
		Assert.Equal("$ 120", Text("InGame/Money"));
		game.DisplayLevelComplete();
		// The total stays 0 at 1.9 s and becomes 120 at 2.1 s, which pins the two-second delay
		// before banking and the scene change.
		Wait(1.9f);
		Assert.Equal(0, Prefs.GetTotalMoney());
		Wait(0.2f);
		Assert.Equal(120, Prefs.GetTotalMoney());
		Assert.Equal("LevelCompleteMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelEndsOnceAndBanksItsMoneyOnce()
	{
		Level(3);
		InGameScript game = Controller<InGameScript>();
		game.IncrementCurrentMoney(70);
		// Conflicting end calls: the first fail wins, a later complete does not set the finish
		// status, and the 70 is banked once.
		game.DisplayLevelFailed();
		game.DisplayLevelFailed();
		game.DisplayLevelComplete();
		Assert.False(game.GetFinishStatus());
		Wait(2.1f);
		Assert.Equal("LevelFailMenu", Application.loadedLevelName);
		Assert.Equal(70, Prefs.GetTotalMoney());
		Level(3);
		game = Controller<InGameScript>();
		game.IncrementCurrentMoney(30);
		// A finish reached, as LevelManager sets it, still completes.
		game.SetFinishStatus(true);
		game.DisplayLevelComplete();
		game.DisplayLevelComplete();
		game.DisplayLevelFailed();
		// With the finish set, complete wins and the later fail call does not set bLevelFail.
		Assert.False(game.bLevelFail);
		Wait(2.1f);
		Assert.Equal("LevelCompleteMenu", Application.loadedLevelName);
		// 100 is the earlier run's 70 plus this run's 30. This shows the stored total survives the
		// reload and each run adds its money once.
		Assert.Equal(100, Prefs.GetTotalMoney());
	}

	[Fact]
	public void StarsComeFromTasksAndTheNextLevelUnlocks()
	{
		Level(5);
		// A free-truck flag set before the star check must come back cleared afterwards.
		PlayerPrefs.SetInt("FreeSuperTruck1", 1);
		InGameScript game = Controller<InGameScript>();
		game.IncrementCurrentMoney(30);
		Controller<TaskManager>().SetTaskCounter(TaskList.CrushCars, 10);
		game.CheckStarConditions();
		Assert.Equal(1, StarAnim.iStars);
		Assert.Equal(1, game.GetStarCount());
		Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
		Assert.False(Prefs.GetFreeSuperTruck1Status());
		Assert.Equal(30, GlobalVars.iLevelMoney);
		Assert.Equal(1, Achievements.iLevelsCompleted);
		// Writing a lower count later leaves the stored 5 in place, so the unlocked count only
		// grows.
		Prefs.SetUnlockedLevelCount(2);
		Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
	}

	[Fact]
	public void PopupStarBlastAndBoostEffects()
	{
		Level(1);
		InGameScript game = Controller<InGameScript>();
		game.ActivatePopup(1);
		Assert.NotNull(Find("Popups/Awesome"));
		game.InstantiateStarBlast(new Vector3(5, 0, 0));
		Wait(0.5f);
		GameObject[] stars = EngineHost.Roots.Where(o => o.name == "StarParticle(Clone)").ToArray();
		// Ten star particles are spawned. The last one sits at z rotation -225 and at the blast's
		// x of 5.
		Assert.Equal(10, stars.Length);
		Assert.Equal(-225, stars[9].transform.eulerAngles.z);
		Assert.Equal(5, stars[9].transform.position.x);
		Find("Effects").GetComponent<InGameUIEffects>().BoostCollected();
		Assert.NotNull(Find("Effects/BoostIcon"));
		Wait(0.1f);
		// The boost bar is still 0 at 0.1 s and full at 0.4 s, by which time the boost icon is
		// gone.
		Assert.Equal(0, game.boostBar.value);
		Wait(0.3f);
		Assert.Equal(1, game.boostBar.value);
		Assert.Null(Find("Effects/BoostIcon"));
	}

	[Fact]
	public void RaceLevelSpawnsTheChosenTruckAndFourRivalsOnTheGrid()
	{
		GlobalVars.iSelectedRider = 2;
		Level(1);
		// Selected rider 2 picks Truck2, and exactly one Player-tagged root exists.
		Assert.Equal("Truck2(Clone)", Truck.name);
		Assert.Single(EngineHost.Roots, o => o.tag == "Player");
		GameObject[] rivals = EngineHost.Roots.Where(o => o.name.StartsWith("Rival")).ToArray();
		// Rivals line up at x 3, -3, -6, -9 in that order, each with a speed from 25 to 32. Race
		// mode shows rival progress, no timer, and neither the crush nor the long-jump flag.
		Assert.Equal(new float[] { 3, -3, -6, -9 }, rivals.Select(r => r.transform.position.x));
		Assert.All(rivals, r => Assert.InRange(r.GetComponent<AIVehicleController>().speed, 25, 32));
		Assert.NotNull(Find("InGame/RivalProgress"));
		Assert.Null(Find("InGame/Timer"));
		Assert.False(GlobalVars.bCrushCars || GlobalVars.bLongJump);
	}

	[Fact]
	public void UnsetLevelIndexComesFromTheSceneName()
	{
		Load("Level_7");
		// With no level set beforehand, loading "Level_7" gives index 6, one less than the number
		// in the name. Rider 0 and Truck0 are used.
		Assert.Equal(6, GlobalVars.iCurrentLevel);
		Assert.Equal(0, GlobalVars.iSelectedRider);
		Assert.Equal("Truck0(Clone)", Truck.name);
	}

	[Fact]
	public void ProgressAndRankFollowTheTrucksAlongX()
	{
		Level(1);
		GameObject[] rivals = EngineHost.Roots.Where(o => o.name.StartsWith("Rival")).ToArray();
		MoveBody(Truck, 150);
		MoveBody(rivals[0], 150);
		MoveBody(rivals[1], 200);
		Wait(0.02f);
		// Progress divides x by 300: 150 gives 0.5 for the truck, and 200 gives 2/3 on the second
		// rival's slider. The first rival, tied at 150, does not push the truck below 2nd.
		Assert.Equal(0.5f, Controller<LevelManager>().levelProg.value);
		Assert.Equal(200f / 300, Find("RivalProgress/RivalProgress1").GetComponent<UISlider>().value);
		Assert.NotNull(Find("Position/2nd"));
		Assert.Null(Find("Position/1st"));
		Assert.Equal(2, GlobalVars.raceEndPos);
		MoveBody(Truck, -20);
		Wait(0.02f);
		// At x -20 the truck is behind all four rivals, so it ranks 5th.
		Assert.NotNull(Find("Position/5th"));
		Assert.Equal(5, GlobalVars.raceEndPos);
	}

	[Fact]
	public void CrushTimerCountsDownAndTimesOutOnce()
	{
		Level(5);
		LevelManager manager = Controller<LevelManager>();
		InGameScript game = Controller<InGameScript>();
		// The timer starts at 60 and shows only 59 at 4.2 s. This race has no rival progress bar.
		Assert.Equal("Time Left: 60", Text("InGame/Timer"));
		Assert.Null(Find("InGame/RivalProgress"));
		Wait(4.2f);
		Assert.Equal("Time Left: 59", Text("InGame/Timer"));
		manager.IncrementCarCrushCount();
		Assert.Equal("Crush: 1/50", Text("InGame/Crush"));
		Wait(0.02f);
		// The task text shows what remains: one crush against the ten used elsewhere for this task
		// leaves 9.
		Assert.Equal("Crush 9 Cars", Text("Tasks/Tasks0"));
		Assert.False(manager.GetCrushWinStatus());
		Wait(59);
		Assert.Equal("Time Left: 0", Text("InGame/Timer"));
		Assert.True(game.GetFinishStatus());
		// After the timeout the finish is set and the crush count stays at 1, even though 49 more
		// crushes follow. The win status still reads true afterwards.
		Assert.Equal(1, GlobalVars.crushCurrent);
		for (int i = 0; i < 49; i++)
			manager.IncrementCarCrushCount();
		Wait(0.1f);
		Assert.Equal(1, GlobalVars.crushCurrent);
		Assert.True(manager.GetCrushWinStatus());
	}

	[Fact]
	public void LongJumpMeasuresTheDistanceAndEndsOnAStuntCrash()
	{
		Level(6);
		LevelManager manager = Controller<LevelManager>();
		Assert.Equal("0.00/135ft", Text("InGame/Distance"));
		Assert.Equal(135, GlobalVars.jumpTarget);
		Wait(4);
		MoveBody(Truck, 62.345f);
		Wait(0.02f);
		// The distance is x less 50, shown to two decimals: 62.345 gives 12.35. The target reads
		// 135.
		Assert.Equal("12.35/135ft", Text("InGame/Distance"));
		Assert.Equal("Jump 87", Text("Tasks/Tasks0"));
		Assert.False(manager.GetJumpWinStatus());
		Assert.False(Controller<InGameScript>().GetFinishStatus());
		// A stunt crash ends the jump. At x 185 the distance is 135, which meets the target, so
		// the end counts as a win.
		VehicleController.bStuntCrash = true;
		MoveBody(Truck, 185);
		Wait(0.02f);
		Assert.True(Controller<InGameScript>().GetFinishStatus());
		Assert.True(manager.GetJumpWinStatus());
	}

	[Fact]
	public void RespawnPutsANewBlinkingTruckAtTheSavedPointWithTheSavedMoney()
	{
		Level(1, 4);
		LevelManager manager = Controller<LevelManager>();
		InGameScript game = Controller<InGameScript>();
		GameObject old = Truck;
		game.IncrementCurrentMoney(80);
		MoveBody(old, 40);
		manager.SetRespawn();
		game.IncrementCurrentMoney(40);
		VehicleController.crash = VehicleController.crashed = true;
		manager.RespawnLevel();
		// A destroyed Unity object compares as false, so this checks that the old truck is gone.
		Assert.False(old);
		Assert.Equal(40, Truck.transform.position.x);
		Assert.Equal(2, Truck.transform.position.y);
		// The new truck stands at the saved x of 40 with y 2. Money returns to the 80 held at
		// SetRespawn, not the later 120, and both crash flags are cleared.
		Assert.Equal("$ 80", Text("InGame/Money"));
		Assert.False(VehicleController.crash || VehicleController.crashed);
		Assert.True(GlobalVars.bRespawn);
		Assert.Equal(-10, CameraTarget.v3InitialPosition.x);
		Renderer body = Truck.transform.GetChild(0).GetComponent<Renderer>();
		// The body blinks: off at first, on at 0.2 s, off at 0.4 s, and steady by 1.9 s, when the
		// camera has reached x 40.
		Assert.False(body.enabled);
		Wait(0.2f);
		Assert.True(body.enabled);
		Wait(0.2f);
		Assert.False(body.enabled);
		Wait(1.5f);
		Assert.True(body.enabled);
		Assert.Equal(40, Camera.main.transform.position.x);
	}

	[Fact]
	public void StuntCrashClearsOnlyAfterLeavingEveryObstacle()
	{
		Level(1);
		string body = Truck.name + "/Body";
		// Contacts are counted: two touches with Rock need two leaves before bStuntCrash clears.
		// The coin trigger touch does not hold it.
		Program.Run(new[] { "touch", body, "Rock" });
		Program.Run(new[] { "touch", body, "Rock" });
		Program.Run(new[] { "touch", body, "Coin/Trigger" });
		Assert.True(VehicleController.bStuntCrash);
		Program.Run(new[] { "leave", body, "Rock" });
		Assert.True(VehicleController.bStuntCrash);
		Program.Run(new[] { "leave", body, "Rock" });
		Assert.False(VehicleController.bStuntCrash);
	}

	[Fact]
	public void TasksShowWhatRemainsHideWhenDoneAndCountAsStars()
	{
		Level(1);
		TaskManager tasks = Controller<TaskManager>();
		tasks.SetTaskCounter(TaskList.BreakObjects, 2);
		// Texts show the amount still needed: BreakObjects at 2 shows 3. Chopper at 1 shows 1, and
		// at 2 it is done and its text is removed.
		Assert.Equal("Break 3 Objects", Text("Tasks/Tasks2"));
		tasks.SetTaskCounter(TaskList.Chopper, 1);
		Assert.Equal("Perform 1 Chopper", Text("Tasks/Tasks0"));
		Assert.Equal(0, tasks.GetTaskCount());
		tasks.SetTaskCounter(TaskList.Chopper, 2);
		Assert.Null(Find("Tasks/Tasks0"));
		tasks.SetTaskCounter(TaskList.Rotate360, 3);
		Assert.Null(Find("Tasks/Tasks1"));
		// GetTaskCount counts finished tasks: Chopper and Rotate360 make 2.
		Assert.Equal(2, tasks.GetTaskCount());
	}

	[Fact]
	public void CoinMovesTowardTheFirstColliderThatTouchedIt()
	{
		Level(1);
		// The coin keeps the truck body, which touched it first, as its target and ignores the
		// later Rock. It is at x 17.5 after 0.1 s and at 0 after 2 s more.
		Program.Run(new[] { "touch", "Coin/Trigger", Truck.name + "/Body" });
		Program.Run(new[] { "touch", "Coin/Trigger", "Rock" });
		Wait(0.1f);
		Assert.Equal(17.5f, Find("Coin").transform.position.x, 2);
		Wait(2);
		Assert.Equal(0, Find("Coin").transform.position.x, 2);
	}

	[Fact]
	public void FakeWheelsTurnByTheRealWheelEachStep()
	{
		Level(1);
		Program.Run(new[] { "spin", Truck.name + "/FakeWheels/RealWheel", "10", "0", "2" });
		Wait(0.1f);
		// Both fake wheels follow one real wheel on different axes. The show command's text lists
		// each wheel's position and rotation.
		Assert.Equal(50, Find("FakeWheels/WheelL").transform.eulerAngles.x);
		Assert.Equal(10, Find("FakeWheels/WheelR").transform.eulerAngles.z);
		Assert.Contains("WheelL (0, 1, 0) rotation (50, 0, 10)", Program.Run(new[] { "show" }));
	}
}
