/*
 * Checks the menu scenes through loads, MainMenuScript button methods, Escape presses and
 * Program.Run commands. Results are judged by which UI panels exist, the banner and web view
 * flags, music state, saved prefs and the URL last opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SharedObjectsAreMadeOnceAcrossLoads()
	{
		Load("MainMenu");
		Load("SelectionMenu");
		Load("MainMenu");
		// After three scene loads there is still only one Cake root and one Sound root.
		Assert.Single(EngineHost.Roots, o => o.tag == "Cake");
		Assert.Single(EngineHost.Roots, o => o.tag == "Sound");
	}

	[Fact]
	public void ItemsSlideInInTurnAndTheStoredMusicLevelApplies()
	{
		PlayerPrefs.SetFloat("MusicLevel", 0.3f);
		Load("MainMenu", 0.3f);
		// Item 0 has arrived; item 3 waits 0.36 s at its start.
		Assert.Equal(120, Find("Items/Play").transform.localPosition.y);
		Assert.Equal(0, Find("Items/Play").transform.localPosition.x);
		Assert.Equal(-800, Find("Items/Achievements").transform.localPosition.x);
		Assert.True(Find("Ads").GetComponent<AD_Banner>().bShown);
		// The stored MusicLevel of 0.3 is applied to the menu music volume.
		Assert.Equal(0.3f, Sound.menuBGM.volume);
		Assert.True(Sound.menuBGM.isPlaying);
		Wait(1);
		// By 1.3 s the Rate item has reached x 0 as well.
		Assert.Equal(0, Find("Items/Rate").transform.localPosition.x);
	}

	[Fact]
	public void ButtonsOpenPanelsTheStoreAndTheGarage()
	{
		Load("MainMenu");
		MainMenuScript menu = Controller<MainMenuScript>();
		menu.ClickInstructions();
		Assert.NotNull(Find("UI/Instructions"));
		Assert.Null(Find("UI/MainMenu"));
		menu.ClickAchievements();
		Assert.NotNull(Find("UI/Achievements"));
		// Opening Achievements hides the banner.
		Assert.False(Find("Ads").GetComponent<AD_Banner>().bShown);
		menu.ClickHome();
		Assert.NotNull(Find("UI/MainMenu"));
		Assert.Null(Find("UI/Achievements"));
		menu.ClickMoreGames();
		// Both buttons open store URLs: a search for more games and a details page for rating.
		Assert.StartsWith("market://search", Application.lastURL);
		menu.ClickRate();
		Assert.StartsWith("market://details", Application.lastURL);
		GlobalVars.iSelectedRider = 2;
		GarageBlink.bGarage1 = GarageBlink.bGarage2 = true;
		// ResetRider sets the selection to -1 and clears both garage blink flags.
		menu.ResetRider();
		Assert.Equal(-1, GlobalVars.iSelectedRider);
		Assert.False(GarageBlink.bGarage1 || GarageBlink.bGarage2);
		menu.ClickPlayFromMenu();
		Wait(0.02f);
		Assert.Equal("SelectionMenu", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeStepsBackFromEachState()
	{
		Load("MainMenu");
		MainMenuScript menu = Controller<MainMenuScript>();
		WebViewScript webView = Controller<WebViewScript>();
		// On the main menu, Escape opens the exit panel and shows the web view. A second Escape
		// closes both.
		Key(KeyCode.Escape);
		Assert.NotNull(Find("UI/Exit"));
		Assert.True(webView.bShown);
		Key(KeyCode.Escape);
		Assert.Null(Find("UI/Exit"));
		Assert.False(webView.bShown);
		foreach (System.Action open in new System.Action[] { menu.ClickInstructions, menu.ClickSettings, menu.ClickAchievements })
		{
			open();
			// From each sub-panel, Escape returns to the main menu without opening the exit panel.
			Key(KeyCode.Escape);
			Assert.NotNull(Find("UI/MainMenu"));
			Assert.Null(Find("UI/Exit"));
			Assert.Null(Find("UI/Settings"));
		}
	}

	[Fact]
	public void SlidersSetTheLevelsVolumesAndSavedLevels()
	{
		Load("MainMenu");
		Controller<MainMenuScript>().ClickSettings();
		Program.Run(new[] { "slide", "MusicSlider", "0.4" });
		Assert.Equal(0.4f, Sound.menuBGM.volume);
		// Game music gets a quarter of the music slider (0.4 gives 0.1), and the value is saved.
		Assert.Equal(0.1f, Sound.gameBGM.volume);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicLevel"));
		Program.Run(new[] { "slide", "SoundSlider", "0.5" });
		Assert.Equal(0.5f, Sound.menuSounds[1].volume);
		// A sound slider of 0.5 sets menu sound 1 to 0.5, menu sound 0 to 0.8 times that (0.4),
		// and the coin one-shot to 0.4 times that (0.2).
		Assert.Equal(0.4f, Sound.menuSounds[0].volume);
		Assert.Equal(0.2f, Sound.oneShot_Coin.volume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundLevel"));
	}

	[Fact]
	public void TheStartTakesAClickRightAfterALoadAndShowsSwitchedOffParts()
	{
		Program.Run(new[] { "load", "MainMenu" });
		// A click sent right after a load is accepted and leads to the selection menu. The show
		// command lists inactive components as "off".
		Assert.Equal("MainMenuScript.ClickPlayFromMenu done.", Program.Run(new[] { "click", "MainMenuScript.ClickPlayFromMenu" }));
		Wait(0.2f);
		string show = Program.Run(new[] { "show" });
		Assert.StartsWith("Scene SelectionMenu", show);
		Assert.Contains("ArrowLeft (0, 0, 0) UITexture off", show);
	}
}
