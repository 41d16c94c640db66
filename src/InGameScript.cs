/*
 * Drives one level's HUD and menus. It runs the start countdown that releases the vehicle, and
 * holds the control flags that on-screen buttons set and other scripts read. It also tracks the
 * money collected in the level and moves between play, pause and settings on button presses or
 * Escape. Pausing sets Time.timeScale to 0, so resume, restart and home each set it back to 1
 * first. Level end is one-way: the first DisplayLevelFailed or DisplayLevelComplete call latches
 * bLevelEnd and stops the vehicle sounds. Two seconds of scaled time later, it banks the level's
 * money and loads the result scene.
 */
using UnityEngine;
using System.Collections;

public class InGameScript : MonoBehaviour {

	private PlayerPrefsData playerPrefsData;
	private SoundEffects soundEffects;
	private AD_Banner ad_Banner;

	/// <summary>
	/// Input flags: each is true only between its button's Press and Release calls, and ResetAll
	/// clears all of them together.
	/// </summary>
	public bool bFlipBack;
	public bool bFlipFront;
	public bool bAccelerate;
	public bool bBrake;
	public bool bStunt1;
	public bool bStunt2;
	public bool bStunt3;
	public bool bBoost;

	public bool bPause;
	public bool bReset;
	private MenuState menuState;
	public Transform inGame;
	public Transform instructionsMenu;
	public Transform pauseMenu;
	public Transform settingsMenu;

	public bool bLevelComplete;
	public bool bLevelFail;
	// Set by the first level-end display, so the level-end scene is loaded and the money banked once.
	private bool bLevelEnd;
	public GameObject crashed;

	public GameObject StarParticle;

	/// <summary>
	/// Money earned in this level only; it is added to the saved total once, inside the level-end
	/// coroutine.
	/// </summary>
	private int iCurrentMoney;
	private int iStarCount;

	public UILabel currentMoneyDisplay;

	public UILabel currentLevelDisplay;

	public GameObject[] popups;

	public UISlider boostBar;

	public GameObject countdownMenu;
	/// <summary>
	/// Filled in Start from the first four children of countdownMenu in child order; index 3 is the
	/// last step shown before the race starts.
	/// </summary>
	private GameObject[] countdownObjects = new GameObject[4];

	private enum MenuState
	{
		InGame = 0,
		Pause = 1,
		Settings = 2,
		Instructions = 3,
		EnumLength = 4
	}

	// Use this for initialization
	void Start () {
		menuState = MenuState.InGame;
		// These tagged objects must exist in the scene, otherwise GetComponent is called on null
		// and Start throws before the countdown begins.
		playerPrefsData = GameObject.FindGameObjectWithTag("Cake").GetComponent<PlayerPrefsData>();
		soundEffects = GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>();
		ad_Banner = GameObject.FindGameObjectWithTag("Ads").GetComponent<AD_Banner>();

		// GlobalVars.iCurrentLevel is zero-based here, so level index 0 is shown as "1".
		currentLevelDisplay.text = (GlobalVars.iCurrentLevel + 1).ToString();

		soundEffects.Play_Music_Game();

		// countdownMenu needs at least four children, or GetChild throws.
		for(int i = 0; i < countdownObjects.Length; i++)
		{
			countdownObjects[i] = countdownMenu.transform.GetChild(i).gameObject;
		}

		StartCoroutine(StartCountdown());

		ad_Banner.HideAd();
	}

	// Update is called once per frame
	void Update () {
		// R reloads the level from any menu state; RestartLevel puts the time scale back to 1, so
		// this also works while paused.
		if(Input.GetKeyUp(KeyCode.R))
		{
			bLevelComplete = false;
			RestartLevel();
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape steps back one layer: play pauses, pause resumes, and settings leaves for the
			// main menu.
			switch(menuState)
			{
				case MenuState.InGame:
				Pause();
				break;

				case MenuState.Pause:
				Resume();
				break;

				case MenuState.Settings:
				ClickHome();
				break;
			}
		}
	}

	void DisableAllMenu()
	{
		soundEffects.StopAllSounds();

		inGame.gameObject.SetActive(false);
		pauseMenu.gameObject.SetActive(false);
		settingsMenu.gameObject.SetActive(false);
		crashed.SetActive(false);
	}

	#region Reset
	/// <summary>
	/// Returns the level to its starting values: input, pause and result flags, money and star
	/// count are cleared, the label shows "$ 0" and the crash object is hidden. bLevelEnd is left
	/// as it is.
	/// </summary>
	public void ResetAll()
	{
		bFlipBack = bFlipFront = bAccelerate = bBrake = false;
		bStunt1 = bStunt2 = bStunt3 = false;
		bBoost = false;
		bPause = false;
		bReset = false;
		SoundEffects.bPaused = false;
		bLevelComplete = bLevelFail = false;

		iStarCount = 0;
		iCurrentMoney = 0;
		currentMoneyDisplay.text = "$ " + iCurrentMoney.ToString();

		crashed.SetActive(false);
	}
	#endregion

	#region Controls
	public void PressAccelerate()
	{
		bAccelerate = true;
	}

	public void ReleaseAccelerate()
	{
		bAccelerate = false;
	}

	public void PressBrake()
	{
		bBrake = true;
	}

	public void ReleaseBrake()
	{
		bBrake = false;
	}

	public void PressFlipBack()
	{
		bFlipBack = true;
	}

	public void ReleaseFlipBack()
	{
		bFlipBack = false;
	}

	public void PressFlipFront()
	{
		bFlipFront = true;
	}

	public void ReleaseFlipFront()
	{
		bFlipFront = false;
	}

	public void PressStunt1()
	{
		bStunt1 = true;
	}

	public void ReleaseStunt1()
	{
		bStunt1 = false;
	}

	public void PressStunt2()
	{
		bStunt2 = true;
	}

	public void ReleaseStunt2()
	{
		bStunt2 = false;
	}

	public void PressStunt3()
	{
		bStunt3 = true;
	}

	public void ReleaseStunt3()
	{
		bStunt3 = false;
	}

	public void PressBoost()
	{
		bBoost = true;
	}

	public void ReleaseBoost()
	{
		bBoost = false;
	}
	#endregion

	#region Menu
	public void ClickHome()
	{
		// Home can be reached from pause or settings, where the scale is 0, and the scale carries
		// into the next scene.
		Time.timeScale = 1;
		soundEffects.StopAllSounds();
		SoundEffects.bPaused = false;
		soundEffects.Play_MenuSound(0);
		GlobalVars.bRespawn = false;

		//hide the UIs from sight
		Camera.main.transform.Find("Camera").GetComponent<HideCamera>().Hide();

		Application.LoadLevel("MainMenu");
	}

	public void Pause()
	{
		// A scale of 0 freezes physics and every WaitForSeconds in this script, so the countdown
		// and level-end coroutines wait while paused.
		Time.timeScale = 0;
		inGame.gameObject.SetActive(false);
		pauseMenu.gameObject.SetActive(true);
		menuState = MenuState.Pause;
		SoundEffects.bPaused = true;
		soundEffects.StopAllMusic();
		soundEffects.StopAllSounds();

		ad_Banner.ShowAd();
	}

	public void Resume()
	{
		Time.timeScale = 1;
		SoundEffects.bPaused = false;
		pauseMenu.gameObject.SetActive(false);
		inGame.gameObject.SetActive(true);
		menuState = MenuState.InGame;
		soundEffects.Play_BikeSounds(0);
		// Music volume is the stored level divided by 5; for example, a level of 2.5 gives a
		// volume of 0.5.
		soundEffects.gameBGM.volume = SoundEffects.fMusicLevel / 5f;

		ad_Banner.HideAd();
	}

	public void RestartLevel()
	{
		// Time.timeScale persists across scene loads, and it is 0 when restarting from pause.
		Time.timeScale = 1;
		soundEffects.StopAllMusic();
		soundEffects.StopAllSounds();
		soundEffects.Play_MenuSound(0);
		GlobalVars.bRespawn = false;

		//hide the UIs from sight
		Camera.main.transform.Find("Camera").GetComponent<HideCamera>().Hide();

		Application.LoadLevel(Application.loadedLevel);
	}

	public void Respawn()
	{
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
	public void ClickSettingsFromPause()
	{
		// Settings is only opened from pause, so time stays frozen.
		Time.timeScale = 0;
		pauseMenu.gameObject.SetActive(false);
		settingsMenu.gameObject.SetActive(true);
		menuState = MenuState.Settings;
		soundEffects.Play_Music_Menu();
		SoundEffects.bSettingsMenu = true;
	}

	public void ExitSettings()
	{
		settingsMenu.gameObject.SetActive(false);
		pauseMenu.gameObject.SetActive(true);
		menuState = MenuState.Pause;
		soundEffects.StopAllMusic();
	}
	#endregion
	#endregion

	public void DisplayLevelFailed()
	{
		// The latch makes repeated calls, such as further crash reports, do nothing after the
		// first.
		if(!bLevelEnd)//to prevent multiple actions after level end
		{
			bLevelEnd = true;
			StartCoroutine(LoadLevelFail());
			bLevelFail = true;
			GlobalVars.bRespawn = false;
			soundEffects.Stop_BikeSounds(1);
			soundEffects.Stop_BikeSounds(3);
			soundEffects.Stop_BikeSounds(0);
		}
	}

	IEnumerator LoadLevelFail()
	{
		// Scaled time, so pausing during these two seconds delays the money banking and the scene
		// load.
		yield return new WaitForSeconds(2f);

		playerPrefsData.IncrementTotalMoney(iCurrentMoney);

		//hide the UIs from sight
		Camera.main.transform.Find("Camera").GetComponent<HideCamera>().Hide();

		Application.LoadLevel("LevelFailMenu");
	}

	public void DisplayLevelComplete()
	{
		// A recorded failure blocks completion; either way, only the first end call acts.
		if(!bLevelFail && !bLevelEnd)//to prevent multiple actions after level end
		{
			bLevelEnd = true;
			StartCoroutine(LoadLevelComplete());
			bLevelComplete = true;
			GlobalVars.bRespawn = false;
			soundEffects.Stop_BikeSounds(1);
			soundEffects.Stop_BikeSounds(3);
			soundEffects.Stop_BikeSounds(0);
		}
	}

	IEnumerator LoadLevelComplete()
	{
		yield return new WaitForSeconds(2f);

		playerPrefsData.IncrementTotalMoney(iCurrentMoney);

		//hide the UIs from sight
		Camera.main.transform.Find("Camera").GetComponent<HideCamera>().Hide();

		Application.LoadLevel("LevelCompleteMenu");
	}

	public void ActivatePopup(int popup)
	{
		// The index must lie within popups, or this throws; popups are only switched on here,
		// never off.
		popups[popup].SetActive(true);
	}

	public void InstantiateStarBlast(Vector3 starPos)
	{
		StartCoroutine(StarCollectEffect(starPos));
	}

	IEnumerator StarCollectEffect(Vector3 pos)
	{
		// Ten particles spaced 0.04 s apart (about 0.4 s in all), each turned a further 25 degrees
		// about z: i = 0 gives 0 and i = 9 gives -225.
		for(int i = 0; i < 10; i++)
		{
			Instantiate(StarParticle, pos, Quaternion.Euler(new Vector3(0, 0, -i * 25)));
			yield return new WaitForSeconds(0.04f);
		}
	}

	public void CheckStarConditions()
	{
		// The star count is the task count from the TaskManager on the "GameController" object,
		// and it is also copied into the static StarAnim.iStars.
		iStarCount = GameObject.FindGameObjectWithTag("GameController").GetComponent<TaskManager>().GetTaskCount();
		StarAnim.iStars = iStarCount;

		// Unlocks up to the next level: at iCurrentLevel 2 this stores 3.
		playerPrefsData.SetUnlockedLevelCount(GlobalVars.iCurrentLevel + 1);
		GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>().CheckLevelCompleteAchievements();
		playerPrefsData.SetFreeSuperTruck1Status(false);
		playerPrefsData.SetFreeSuperTruck2Status(false);

		// This only copies the level money into GlobalVars; the saved total is changed separately
		// by the level-end coroutine.
		GlobalVars.iLevelMoney = iCurrentMoney;
	}

	#region Money Controllers
	public int GetCurrentMoney()
	{
		return iCurrentMoney;
	}

	public void IncrementCurrentMoney(int value)
	{
		// No bounds are applied and negative values subtract: 0 + 50, then - 20, shows "$ 30".
		iCurrentMoney += value;
		currentMoneyDisplay.text = "$ " + iCurrentMoney.ToString();
	}
	#endregion

	#region Star Controllers
	public int GetStarCount()
	{
		return iStarCount;
	}
	#endregion

	#region Level Status Controllers
	public bool GetFinishStatus()
	{
		return bLevelComplete;
	}

	public void SetFinishStatus(bool value)
	{
		bLevelComplete = value;
	}
	#endregion

	#region Boost Controllers
	public void SetBoostBarValue(float value)
	{
		boostBar.value = value;
	}
	#endregion

	#region Countdown
	IEnumerator StartCountdown()
	{
		int currentCount = 0;

		countdownMenu.SetActive(true);

		// With four objects, this shows indices 0, 1 and 2 for one second each, then exits with
		// currentCount at 3.
		while(currentCount < countdownObjects.Length - 1)
		{
			for(int i = 0; i < countdownObjects.Length; i++)
			{
				countdownObjects[i].SetActive(false);
			}

			countdownObjects[currentCount].SetActive(true);

			yield return new WaitForSeconds(1);

			currentCount += 1;
		}

		for(int i = 0; i < countdownObjects.Length; i++)
		{
			countdownObjects[i].SetActive(false);
		}

		//display "GO" lingers for longer
		countdownObjects[currentCount].SetActive(true);
		// The last object shows for 0.15 s before the race starts, then stays up a further second
		// before the menu closes.
		yield return new WaitForSeconds(0.15f);

		// A "Player" tagged object with a VehicleController must exist by now, or this throws and
		// the race never starts.
		GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleController>().StartRace();

		yield return new WaitForSeconds(1);

		countdownMenu.SetActive(false);

		ad_Banner.HideAd();
	}
	#endregion
}
