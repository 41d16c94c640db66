// The engine's host part for the game's scenes: each scene is built in code when it loads, with the
// objects, tags, children and inspector links that the scripts read. Blank placeholders, no art.
using System;
using UnityEngine;

/// <summary>
/// Holds the scene builders and the helpers they share. The builders only create objects, add
/// components and link fields; all behaviour comes from the scripts they add.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the scenes in build order.</summary>
	public static void Register()
	{
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("SelectionMenu", SelectionMenu);
		// Both result menus get only the objects that every scene has.
		EngineHost.RegisterScene("LevelCompleteMenu", () => Common(false));
		EngineHost.RegisterScene("LevelFailMenu", () => Common(false));
		for (int n = 1; n <= 30; n++)
		{
			// The for variable n is a single variable for the whole loop, so each lambda captures
			// its own copy here; capturing n itself would make every level see 31 when it runs.
			int level = n;
			EngineHost.RegisterScene("Level_" + n, () => Level(level));
		}
	}

	#region Helpers
	/// <summary>
	/// The position is set as localPosition after parenting, so x, y and z are relative to the
	/// parent; without a parent the object is a root.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Only x and y can be set here; z stays 0.
	/// </summary>
	static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component, new()
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The panel starts inactive, so everything under it is inactive in the hierarchy: show leaves
	/// it out and ActiveComponent skips it.
	/// </summary>
	static Transform Panel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		panel.SetActive(false);
		return panel.transform;
	}

	/// <summary>An object with one child for each name, which it returns.</summary>
	static GameObject[] Children(string name, Transform parent, params string[] names)
	{
		Transform holder = Obj(name, parent).transform;
		return Array.ConvertAll(names, child => Obj(child, holder));
	}

	/// <summary>
	/// Numbered("Levels", p, 4) gives Levels0 to Levels3 under a holder named Levels.
	/// </summary>
	static GameObject[] Numbered(string name, Transform parent, int count)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
			names[i] = name + i;
		return Children(name, parent, names);
	}

	/// <summary>
	/// The sources are direct children of parent, with no holder.
	/// </summary>
	static AudioSource[] Sources(string name, Transform parent, int count)
	{
		AudioSource[] sources = new AudioSource[count];
		for (int i = 0; i < count; i++)
			sources[i] = Add<AudioSource>(name + i, parent);
		return sources;
	}

	/// <summary>
	/// Builds a holder with two children, name0 and name1, each carrying T, and returns the holder.
	/// </summary>
	static GameObject Effect<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject[] parts = Numbered(name, parent, 2);
		Array.ForEach(parts, part => part.AddComponent<T>());
		return parts[0].transform.parent.gameObject;
	}
	#endregion

	/// <summary>What every scene has: the shared prefabs, the ad banner and the main camera.</summary>
	static Transform Common(bool bLevel)
	{
		// Prefabs is inactive, so Cake, Sound and anything Level puts under it start inactive;
		// CheckOneInstancePrefabs keeps direct links to Cake and Sound.
		Transform prefabs = Panel("Prefabs", null);

		GameObject cake = Obj("Cake", prefabs);
		// Tags are how scripts find these objects; SettingsMenuScript looks up "Sound", and
		// VehicleController looks up "GameController".
		cake.tag = "Cake";
		cake.AddComponent<GlobalVars>();
		cake.AddComponent<PlayerPrefsData>();
		cake.AddComponent<AchievementsManager>();

		GameObject sound = Obj("Sound", prefabs);
		sound.tag = "Sound";
		SoundEffects effects = sound.AddComponent<SoundEffects>();
		effects.menuBGM = Add<AudioSource>("MenuMusic", sound.transform);
		effects.gameBGM = Add<AudioSource>("GameMusic", sound.transform);
		effects.oneShot_Coin = Add<AudioSource>("OneShotCoin", sound.transform);
		effects.oneShot_Others = Add<AudioSource>("OneShotOthers", sound.transform);
		// Gives MenuSound0 to MenuSound3, OtherSound0 to OtherSound6 and BikeSound0 to BikeSound4.
		effects.menuSounds = Sources("MenuSound", sound.transform, 4);
		effects.otherSounds = Sources("OtherSound", sound.transform, 7);
		effects.bikeSounds = Sources("BikeSound", sound.transform, 5);
		// Clips with names only; show prints the name of the last one played, such as "one-shot
		// Coin".
		effects.oneShots = new[] { new AudioClip { name = "Coin" }, new AudioClip { name = "Crash" }, new AudioClip { name = "Star" } };

		CheckOneInstancePrefabs check = Add<CheckOneInstancePrefabs>("CheckOneInstancePrefabs", null);
		check.globalVars = cake;
		check.sound = sound;

		Add<AD_Banner>("Ads", null).tag = "Ads";

		GameObject mainCamera = Obj("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		if (bLevel)
			mainCamera.AddComponent<SmoothFollow>();
		// HideCamera sits on the same object as this Camera, which its GetComponent<Camera> needs.
		Add<Camera>("Camera", mainCamera.transform).gameObject.AddComponent<HideCamera>();
		return prefabs;
	}

	static void MainMenu()
	{
		Common(false);
		GameObject controller = Obj("GameController");
		controller.tag = "GameController";
		MainMenuScript menu = controller.AddComponent<MainMenuScript>();
		controller.AddComponent<WebViewScript>();
		SettingsMenuScript settings = controller.AddComponent<SettingsMenuScript>();

		Transform ui = Obj("UI").transform;
		// The menu items sit at y = 120 - 50 * i, from Play at 120 down to Rate at -130, and each
		// tween starts 800 units to the left at the same height.
		menu.mainMenu = Obj("MainMenu", ui).transform;
		menu.menuObjects = Children("Items", menu.mainMenu, "Play", "Instructions", "Settings", "Achievements", "MoreGames", "Rate");
		for (int i = 0; i < menu.menuObjects.Length; i++)
		{
			// Laid out in place; each slides in from the left.
			menu.menuObjects[i].transform.localPosition = new Vector3(0, 120 - 50 * i, 0);
			menu.menuObjects[i].AddComponent<TweenPosition>().from = new Vector3(-800, 120 - 50 * i, 0);
		}
		// Instructions, Settings and Achievements start hidden, while Exit is active.
		menu.instructionsMenu = Panel("Instructions", ui);
		menu.settingsMenu = Panel("Settings", ui);
		menu.achievementsMenu = Panel("Achievements", ui);
		menu.exitMenu = Obj("Exit", ui).transform;

		settings.musicSlider = Add<UISlider>("MusicSlider", menu.settingsMenu);
		// Linking onChange here is what lets the slide command reach the settings handlers.
		settings.musicSlider.onChange = settings.MusicSliderChange;
		settings.soundSlider = Add<UISlider>("SoundSlider", menu.settingsMenu);
		settings.soundSlider.onChange = settings.SoundSliderChange;
	}

	static void SelectionMenu()
	{
		Common(false);
		GameObject controller = Obj("GameController");
		controller.tag = "GameController";
		controller.AddComponent<IAPScript>();

		GameObject garage = Obj("Garage");
		PlayerSelection selection = garage.AddComponent<PlayerSelection>();
		selection.wheelParticle = new GameObject[6];
		selection.powerParticle = new GameObject[6];
		selection.boostParticle = new GameObject[6];
		// Only trucks 0 to 3 get wheels and engine and boost holders; trucks 4 and 5 have particle
		// effects only.
		GameObject[][] wheels = new GameObject[4][];
		for (int i = 0; i < 6; i++)
		{
			Transform truck = Obj("Truck" + i, garage.transform).transform;
			selection.vehicles[i] = truck.gameObject;
			selection.wheelParticle[i] = Effect<EllipsoidParticleEmitter>("WheelFx", truck);
			selection.powerParticle[i] = Effect<EllipsoidParticleEmitter>("PowerFx", truck);
			selection.boostParticle[i] = Effect<ParticleSystem>("BoostFx", truck);
			if (i < 4)
			{
				wheels[i] = Numbered("Wheels", truck, 4);
				// Numbered returns the children, so [0].transform.parent is the holder itself.
				selection.parentEngine[i] = Numbered("Engine", truck, 4)[0].transform.parent;
				selection.parentBoost[i] = Numbered("Boost", truck, 4)[0].transform.parent;
			}
		}
		selection.vehicle_0_Wheels = wheels[0];
		selection.vehicle_1_Wheels = wheels[1];
		selection.vehicle_2_Wheels = wheels[2];
		selection.vehicle_3_Wheels = wheels[3];

		Transform ui = Obj("UI").transform;
		// Rows are created in boost, power, wheel order and are linked to the fields in that
		// order.
		GameObject[] rows = Children("Upgrades", ui, "BoostUpgrade", "PowerUpgrade", "WheelUpgrade");
		foreach (GameObject row in rows)
		{
			// Child 1 holds the four level marks; the last child is the price.
			Label("Name", row.transform, row.name);
			Numbered("Levels", row.transform, 4);
			Label("Price", row.transform);
		}
		selection.boostUpgrade = rows[0];
		selection.powerUpgrade = rows[1];
		selection.wheelUpgrade = rows[2];
		selection.bikeSpecs = Numbered("Specs", ui, 6);
		selection.totalMoney = Label("TotalMoney", ui);
		selection.bikePrice = Label("BikePrice", ui);
		selection.bikePriceTxt = Label("PriceTag", ui, "Price:").gameObject;
		selection.riderLeft = Add<UITexture>("ArrowLeft", ui);
		selection.riderRight = Add<UITexture>("ArrowRight", ui);
		selection.buyButton = Obj("Buy", ui);
		selection.playButton = Obj("Play", ui);
		selection.noMoney = Panel("NoMoney", ui).gameObject;
		selection.fireworksL = Panel("FireworksL", ui).gameObject;
		selection.fireworksR = Panel("FireworksR", ui).gameObject;
		selection.newTruckButton = Panel("NewTruck", ui).gameObject;

		// Both tweens start disabled, so the lock stays still until something enables them. Once
		// enabled, the color goes from white to red and the scale from 1 to 1.3, each over 0.5 s.
		selection.lockImg = Obj("Lock", ui);
		LockBlink blink = selection.lockImg.AddComponent<LockBlink>();
		blink.tweenColor = selection.lockImg.AddComponent<TweenColor>();
		blink.tweenColor.from = new Color(1, 1, 1, 1);
		blink.tweenColor.to = new Color(1, 0, 0, 1);
		blink.tweenColor.duration = 0.5f;
		blink.tweenColor.enabled = false;
		blink.tweenScale = selection.lockImg.AddComponent<TweenScale>();
		blink.tweenScale.from = new Vector3(1, 1, 1);
		blink.tweenScale.to = new Vector3(1.3f, 1.3f, 1);
		blink.tweenScale.duration = 0.5f;
		blink.tweenScale.enabled = false;
	}

	static void Level(int level)
	{
		Transform prefabs = Common(true);
		GameObject controller = Obj("GameController");
		controller.tag = "GameController";
		InGameScript game = controller.AddComponent<InGameScript>();
		TaskManager taskManager = controller.AddComponent<TaskManager>();
		LevelManager manager = controller.AddComponent<LevelManager>();

		// The start point is at height 1, the coin at x 20, the jump start at x 50, the rock
		// tagged Obstacle at x 80 and the finish at x 300.
		Obj("PlayerStartPos", null, 0, 1, 0).tag = "PlayerStartPos";
		Transform finish = Obj("FinishPoint", null, 300, 0, 0).transform;
		Effect<ParticleSystem>("FireworksParent", finish).AddComponent<FireworksStarter>();
		Obj("JumpStartPos", Obj("Levels").transform, 50, 0, 0);
		Add<Collider>("Rock", null, 80).tag = "Obstacle";
		// The coin's collider and CoinMagnetism sit on its Trigger child, not on Coin itself.
		Add<Collider>("Trigger", Obj("Coin", null, 20, 1, 0).transform).gameObject.AddComponent<CoinMagnetism>();

		Transform hud = Obj("HUD").transform;
		game.inGame = Obj("InGame", hud).transform;
		game.currentMoneyDisplay = Label("Money", game.inGame);
		game.currentLevelDisplay = Label("Level", game.inGame);
		game.boostBar = Add<UISlider>("BoostBar", game.inGame, 100, 150);
		manager.levelProg = Add<UISlider>("Progress", game.inGame);
		manager.levelCheckpoint = Add<UISlider>("Checkpoint", game.inGame);
		GameObject[] rivalBars = Numbered("RivalProgress", game.inGame, 4);
		Array.ForEach(rivalBars, bar => bar.AddComponent<UISlider>());
		manager.levelProgAIParent = rivalBars[0].transform.parent.gameObject;
		manager.timerText = Label("Timer", game.inGame);
		manager.crushText = Label("Crush", game.inGame);
		manager.distanceText = Label("Distance", game.inGame);

		// The level's own task first, then two stunts.
		int index = level - 1;
		// Every sixth level from 5 is a crush level, and every sixth from 6 is a jump level. Level
		// 11 has index 10, and 10 % 6 = 4, so its tasks are CrushCars 10, BreakObjects 5 and
		// Chopper 1. Level 6 gives Distance 100, Rotate360 1 and Twister 1. Level 1 gives Chopper
		// 2, Rotate360 1 and BreakObjects 5.
		bool bCrush = index % 6 == 4, bJump = index % 6 == 5;
		TaskList[] kinds = bCrush ? new[] { TaskList.CrushCars, TaskList.BreakObjects, TaskList.Chopper }
			: bJump ? new[] { TaskList.Distance, TaskList.Rotate360, TaskList.Twister }
			: new[] { TaskList.Chopper, TaskList.Rotate360, TaskList.BreakObjects };
		int[] targets = bCrush ? new[] { 10, 5, 1 } : bJump ? new[] { 100, 1, 1 } : new[] { 2, 1, 5 };
		GameObject[] taskLabels = Numbered("Tasks", game.inGame, 3);
		taskManager.tasks = new TaskDisplayer[3];
		for (int i = 0; i < 3; i++)
		{
			taskLabels[i].AddComponent<UILabel>();
			// Each task object carries a UILabel and a TaskDisplayer; count starts at the target,
			// and taskNum is the task's slot.
			taskManager.tasks[i] = taskLabels[i].AddComponent<TaskDisplayer>();
			taskManager.tasks[i].taskList = kinds[i];
			taskManager.tasks[i].count = targets[i];
			taskManager.tasks[i].taskNum = i;
		}

		GameObject effects = Obj("Effects", hud);
		InGameUIEffects uiEffects = effects.AddComponent<InGameUIEffects>();
		uiEffects.boostIcon = Obj("BoostIcon", effects.transform, -200, 150);
		uiEffects.boostBar = game.boostBar.transform;
		// Returns the Countdown holder, which has children 3, 2, 1 and GO.
		game.countdownMenu = Children("Countdown", hud, "3", "2", "1", "GO")[0].transform.parent.gameObject;
		game.popups = Children("Popups", hud, "Great", "Awesome", "Perfect");
		// Great, Awesome and Perfect start hidden.
		Array.ForEach(game.popups, popup => popup.SetActive(false));
		game.pauseMenu = Panel("Pause", hud);
		game.settingsMenu = Panel("Settings", hud);
		game.instructionsMenu = Panel("Instructions", hud);
		game.crashed = Panel("Crashed", hud).gameObject;
		// The holder of 1st to 5th is handed to each truck's RacePositionManager.
		Transform position = Children("Position", hud, "1st", "2nd", "3rd", "4th", "5th")[0].transform.parent;
		game.StarParticle = Obj("StarParticle", prefabs);

		manager.Player = new GameObject[6];
		// All six player trucks sit under the inactive Prefabs; each rival gets a Body child with
		// a Rigidbody that its controller links to.
		for (int i = 0; i < 6; i++)
			manager.Player[i] = Truck("Truck" + i, prefabs, position);
		manager.AIVehicles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject rival = Obj("Rival" + i, prefabs);
			rival.AddComponent<AIVehicleController>().body = Add<Rigidbody>("Body", rival.transform);
			manager.AIVehicles[i] = rival;
		}
	}

	/// <summary>A player truck prefab; its body is child 0.</summary>
	static GameObject Truck(string name, Transform prefabs, Transform position)
	{
		GameObject truck = Obj(name, prefabs);
		truck.tag = "Player";
		truck.AddComponent<RacePositionManager>().positionDisplayParent = position;
		GameObject body = Obj("Body", truck.transform, 0, 0.5f, 0);
		truck.AddComponent<VehicleController>().body = body.AddComponent<Rigidbody>();
		body.AddComponent<Collider>();
		body.AddComponent<Renderer>();
		body.AddComponent<StuntCheck>();
		Obj("CameraTarget", body.transform, 0, 1, 0);
		FakeWheels fakeWheels = Obj("FakeWheels", truck.transform).AddComponent<FakeWheels>();
		// FakeWheels gets a RealWheel Rigidbody and the WheelL and WheelR transforms.
		fakeWheels.realWheel = Add<Rigidbody>("RealWheel", fakeWheels.transform).transform;
		fakeWheels.wheels = new[] { Obj("WheelL", fakeWheels.transform).transform, Obj("WheelR", fakeWheels.transform).transform };
		return truck;
	}
}
