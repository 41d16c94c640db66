/*
 * Runs the main menu. On load its buttons slide in one after another. It switches between the
 * main, instructions, settings, achievements and exit panels, and tracks which one is open so
 * Escape can step back. The banner ad is shown with the main panel and hidden on the achievements
 * panel, the exit panel and when leaving for level selection. Menu music starts only after the
 * first frame, once the stored music level has been applied through the settings script.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScript : MonoBehaviour {

	private PlayerPrefsData playerPrefsData;
	private SoundEffects soundEffects;
	private AD_Banner ad_Banner;
	private WebViewScript webViewScript;
	private MenuState menuState;
	public Transform mainMenu;
	public Transform instructionsMenu;
	public Transform settingsMenu;
	public Transform achievementsMenu;
	public Transform exitMenu;

	public GameObject[] menuObjects;

	private enum MenuState
	{
		MainMenu = 0,
		Instructions = 1,
		Settings = 2,
		ExitMenu = 3,
		AchievementsMenu = 4,
		EnumLength = 5
	}

	// Use this for initialization
	void Start () {
		menuState = MenuState.MainMenu;
		playerPrefsData = GameObject.FindGameObjectWithTag("Cake").GetComponent<PlayerPrefsData>();
		soundEffects = GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>();
		ad_Banner = GameObject.FindGameObjectWithTag("Ads").GetComponent<AD_Banner>();
		webViewScript = this.gameObject.GetComponent<WebViewScript>();

		exitMenu.gameObject.SetActive(false);

		for(int i = 0; i < menuObjects.Length; i++)
		{
			//the menu elements have default positions
			menuObjects[i].GetComponent<TweenPosition>().to = menuObjects[i].transform.localPosition;
			menuObjects[i].GetComponent<TweenPosition>().duration = 0.2f;
			menuObjects[i].GetComponent<TweenPosition>().delay = 0.12f * i;
			menuObjects[i].SetActive(false);
		}

		StartMenuAnimation();

		StartCoroutine(InitialMusicVolume());
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// On the main panel Escape opens the exit dialog; the exit dialog closes back to main,
			// and the instructions, settings and achievements panels go home.
			switch(menuState)
			{
				case MenuState.MainMenu:
				OpenExitMenu();
				break;

				case MenuState.Instructions:
				ClickHome();
				break;

				case MenuState.Settings:
				ClickHome();
				break;

				case MenuState.AchievementsMenu:
				ClickHome();
				break;

				case MenuState.ExitMenu:
				CloseExitMenu();
				break;
			}
		}
	}

	/// <summary>
	/// Rewinds every tween to its start point and hides the items, then MenuAnim replays the
	/// slide-in. This runs on load and from ClickHome, and it also resets the state to MainMenu.
	/// </summary>
	public void StartMenuAnimation()
	{
		for(int i = 0; i < menuObjects.Length; i++)
		{
			//the menu elements have default positions
			menuObjects[i].GetComponent<TweenPosition>().ResetToBeginning();
			menuObjects[i].SetActive(false);
		}

		StartCoroutine(MenuAnim());

		menuState = MenuState.MainMenu;
	}

	#region Menu
	public void ClickHome()
	{
		soundEffects.Play_MenuSound(0);
		mainMenu.gameObject.SetActive(true);
		instructionsMenu.gameObject.SetActive(false);
		settingsMenu.gameObject.SetActive(false);
		achievementsMenu.gameObject.SetActive(false);
		// The slide-in replays on every return to the main panel.
		StartMenuAnimation();

		ad_Banner.ShowAd();
	}

	public void ClickPlayFromMenu()
	{
		soundEffects.Play_MenuSound(0);
		ad_Banner.HideAd();

		Application.LoadLevel("SelectionMenu");
	}

	public void ClickInstructions()
	{
		soundEffects.Play_MenuSound(0);
		instructionsMenu.gameObject.SetActive(true);
		mainMenu.gameObject.SetActive(false);
		settingsMenu.gameObject.SetActive(false);
		menuState = MenuState.Instructions;
	}

	public void ClickMoreGames()
	{
		Application.OpenURL("market://search?q=pub:EvviTo");  
	}

	public void ClickRate()
	{
		Application.OpenURL("market://details?id=com.evvito.SwiftMonsterTruck3D");  
	}

	#region Settings
	public void ClickSettings()
	{
		soundEffects.Play_MenuSound(0);
		settingsMenu.gameObject.SetActive(true);
		mainMenu.gameObject.SetActive(false);
		instructionsMenu.gameObject.SetActive(false);
		menuState = MenuState.Settings;
	}
	#endregion

	public void ClickAchievements()
	{
		soundEffects.Play_MenuSound(0);
		achievementsMenu.gameObject.SetActive(true);
		mainMenu.gameObject.SetActive(false);
		ad_Banner.HideAd();
		menuState = MenuState.AchievementsMenu;
	}

	IEnumerator MenuAnim()
	{
		// Items are switched back on one frame after being hidden; enabling each TweenPosition
		// starts its slide after the delay set in Start.
		yield return null;
		for(int i = 0; i < menuObjects.Length; i++)
		{
			menuObjects[i].SetActive(true);
			menuObjects[i].GetComponent<TweenPosition>().enabled = true;
		}

		ad_Banner.ShowAd();
	}
	#endregion

	public void QuitGame()
	{
		Application.Quit();
	}

	#region Exit Menu
	public void OpenExitMenu()
	{
		exitMenu.gameObject.SetActive(true);
		menuState = MenuState.ExitMenu;
		ad_Banner.HideAd();
		// The exit panel comes with a web view in place of the banner; CloseExitMenu reverses
		// both.
		webViewScript.ShowWebView();
	}

	public void CloseExitMenu()
	{
		exitMenu.gameObject.SetActive(false);
		//back to main menu
		menuState = MenuState.MainMenu;
		ad_Banner.ShowAd();
		webViewScript.HideWebView();
	}
	#endregion

	#region Reset System
	public void ResetRider()
	{
		// -1 marks no rider selected, and both garage blink flags are cleared with it.
		GlobalVars.iSelectedRider = -1;
		GarageBlink.bGarage1 = GarageBlink.bGarage2 = false;
	}
	#endregion

	IEnumerator InitialMusicVolume()
	{
		//current music volume is Set to full at GlobalVars
		yield return new WaitForEndOfFrame();

		//the settings menu has stored music volume level
		GameObject.FindGameObjectWithTag("GameController").GetComponent<SettingsMenuScript>().MusicSliderChange();

		// Menu music starts only after the slider's music level has been applied.
		soundEffects.Play_Music_Menu();
	}
}
