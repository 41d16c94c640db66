/*
 * Central audio player that persists across scene loads, switching between menu and game music and
 * playing indexed effect and vehicle sounds. Volumes are read from the public static level fields.
 * SetMusicVolume and SetSoundVolume also save those levels through the PlayerPrefsData found in
 * Start, so they need Start to have run first. Vehicle sounds are not started while
 * VehicleController.crashed is true.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour
{
	public static bool bSettingsMenu = false;
	PlayerPrefsData playerPrefsData;
	public static bool bSound;
	public static bool bPaused;
	public static float fSoundLevel;
	public static float fMusicLevel;
	public AudioSource menuBGM;
	public AudioSource gameBGM;
	public AudioSource oneShot_Coin;
	public AudioSource oneShot_Others;
	public AudioSource[] menuSounds;		//0-3
	public AudioSource[] otherSounds;		//0-6
	public AudioSource[] bikeSounds;		//0-4
	public AudioClip[] oneShots;
	bool bikeAccel;

    void Start()
    {
        // This lookup must come before SetMusicVolume below, which saves the level through this
        // reference.
        playerPrefsData = GameObject.FindGameObjectWithTag("Cake").GetComponent<PlayerPrefsData>();
        SetMusicVolume();
		Play_Music_Menu();
        DontDestroyOnLoad(gameObject);
    }

	public void Play_Music_Menu()
	{
		if (!menuBGM.isPlaying)
		{
			menuBGM.Play();
			gameBGM.Stop();
		}
	}

    public void Play_Music_Game()
    {
        if (!gameBGM.isPlaying)
        {
            menuBGM.Stop();
            gameBGM.Play();
        }
    }

    public void Stop_Music_Game()
    {
        gameBGM.Stop();
    }

    public void StopAllMusic()
    {
        menuBGM.Stop();
        gameBGM.Stop();
    }

	public void Play_MenuSound(int index)
	{
		menuSounds[index].Play();
	}

	public void Play_OtherSounds(int index)
	{
		otherSounds[index].Play();
	}

	public void Play_BikeSounds(int index)
	{
        if (!bikeSounds[index].isPlaying && !VehicleController.crashed)
			bikeSounds[index].Play();
	}

	public void Play_OneShots(int index)
	{
		// Index 0 has its own source so it can use the lower coin volume from SetSoundVolume, and
		// every other clip shares the second source.
		if(index == 0)
			oneShot_Coin.PlayOneShot(oneShots[index]);
		else
			oneShot_Others.PlayOneShot(oneShots[index]);
	}

    /// <summary>
    /// Starts bikeSounds[1] and sets bikeAccel, so the next Play_BikeLeave picks bikeSounds[3] over
    /// bikeSounds[0].
    /// </summary>
    public void Play_BikeMove()
	{
		if(!bikeSounds[1].isPlaying && !VehicleController.crashed)
			bikeSounds[1].Play();

		bikeSounds[3].Stop();
        bikeSounds[0].Stop();
        bikeAccel = true;
	}

    public void Play_BikeLeave()
    {
        if (!bikeSounds[3].isPlaying && !VehicleController.crashed)
		{
			// After a Play_BikeMove, bikeSounds[3] plays. Otherwise bikeSounds[0] plays unless
			// paused. Either way, bikeSounds[1] stops and the flag clears.
			if(bikeAccel)
			{
                bikeSounds[3].Play();
			}
            else if (!bikeSounds[0].isPlaying && !bPaused)
			{
                bikeSounds[0].Play();
			}
		}

		bikeSounds[1].Stop();
        bikeAccel = false;
    }

	public void Stop_MenuSound(int index)
	{
		menuSounds[index].Stop();
	}

	public void Stop_OtherSounds(int index)
	{
		otherSounds[index].Stop();
	}

	public void Stop_BikeSounds(int index)
	{
		bikeSounds[index].Stop();
	}

	public void StopAllSounds()
	{
		// The loop bounds 4, 7 and 5 match the sizes noted on the arrays, so each array needs at
		// least that many entries.
		for(int counter = 0; counter < 4; ++counter)
		{
			Stop_MenuSound(counter);
		}

		for (int counter = 0; counter < 7; ++counter)
		{
			Stop_OtherSounds(counter);
		}

		for (int counter = 0; counter < 5; ++counter)
		{
			Stop_BikeSounds(counter);
		}
	}

	public void SetMusicVolume()
	{
		menuBGM.volume = fMusicLevel;
		// Game music runs at a quarter of the level, so 0.8 gives menu 0.8 and game 0.2.
		gameBGM.volume = (fMusicLevel / 4);
        playerPrefsData.SetMusicLevel(fMusicLevel);
	}

	public void SetSoundVolume()
	{
		for(int counter = 0; counter < 4; ++counter)
		{
			menuSounds[counter].volume = fSoundLevel;
		}

		for (int counter = 0; counter < 7; ++counter)
		{
			otherSounds[counter].volume = fSoundLevel;
		}

		for (int counter = 0; counter < 5; ++counter)
		{
			bikeSounds[counter].volume = fSoundLevel;
		}

		// These overrides must follow the loops, which first set every entry to the full level.
		// For example, level 1 gives coin 0.4 and otherSounds[3] about 0.56.
		oneShot_Coin.volume = (fSoundLevel / 2.5f);
		oneShot_Others.volume = fSoundLevel;
		otherSounds[3].volume = (fSoundLevel / 1.8f);
		menuSounds[0].volume = (fSoundLevel / 1.25f);
		bikeSounds[2].volume = (fSoundLevel / 1.6f);
        playerPrefsData.SetSoundLevel(fSoundLevel);
	}

	public void TempLowerMusicVolume()
	{
		// Quarters both tracks relative to SetMusicVolume without saving, so 0.8 gives 0.2 and
		// 0.05. Calling SetMusicVolume restores them.
		menuBGM.volume = fMusicLevel / 4;
		gameBGM.volume = fMusicLevel / 16;
	}
}
