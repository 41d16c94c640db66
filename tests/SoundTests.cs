/*
 * Checks the SoundEffects object from the main menu by calling its play, stop and volume methods
 * directly and reading each audio source's playing state, volume and last one-shot clip, including
 * the static pause and crash flags that silence bike sounds.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	[Fact]
	public void MusicSwitchesAndIsLoweredForAWhile()
	{
		Load("MainMenu");
		SoundEffects.fMusicLevel = 0.8f;
		Sound.SetMusicVolume();
		Sound.Play_Music_Game();
		Assert.True(Sound.gameBGM.isPlaying);
		Assert.False(Sound.menuBGM.isPlaying);
		// A music level of 0.8 gives the game music 0.2, a quarter, the same ratio the settings
		// slider uses.
		Assert.Equal(0.2f, Sound.gameBGM.volume);
		Sound.TempLowerMusicVolume();
		Assert.Equal(0.2f, Sound.menuBGM.volume);
		// Temporarily lowering the music quarters each track: menu 0.8 becomes 0.2 and game 0.2
		// becomes 0.05.
		Assert.Equal(0.05f, Sound.gameBGM.volume);
		Sound.Play_Music_Menu();
		Assert.True(Sound.menuBGM.isPlaying);
		Assert.False(Sound.gameBGM.isPlaying);
		Sound.StopAllMusic();
		Assert.False(Sound.menuBGM.isPlaying);
	}

	[Fact]
	public void SoundsAndOneShotsPlayAndStop()
	{
		Load("MainMenu");
		Sound.Play_MenuSound(2);
		Sound.Play_OtherSounds(6);
		Sound.Play_OneShots(0);
		Sound.Play_OneShots(2);
		// One-shot 0 plays the Coin clip on the coin source, and one-shot 2 plays Star on the
		// other source.
		Assert.Equal("Coin", Sound.oneShot_Coin.lastOneShot.name);
		Assert.Equal("Star", Sound.oneShot_Others.lastOneShot.name);
		Sound.StopAllSounds();
		Assert.False(Sound.menuSounds[2].isPlaying || Sound.otherSounds[6].isPlaying);
	}

	[Fact]
	public void BikeMoveAndLeaveTakeTurnsAndStayQuietWhenCrashedOrPaused()
	{
		Load("MainMenu");
		SoundEffects sound = Sound;
		sound.Play_BikeMove();
		Assert.True(sound.bikeSounds[1].isPlaying);
		sound.Play_BikeLeave();
		// Leave replaces the move sound with sound 3. Once 3 is stopped, the next leave plays
		// sound 0 instead.
		Assert.True(sound.bikeSounds[3].isPlaying);
		Assert.False(sound.bikeSounds[1].isPlaying);
		sound.Stop_BikeSounds(3);
		sound.Play_BikeLeave();
		Assert.True(sound.bikeSounds[0].isPlaying);
		sound.Stop_BikeSounds(0);
		SoundEffects.bPaused = true;
		sound.Play_BikeLeave();
		// While paused, and then while crashed, neither leave, move nor a direct play starts any
		// bike sound.
		Assert.False(sound.bikeSounds[0].isPlaying);
		VehicleController.crashed = true;
		sound.Play_BikeMove();
		sound.Play_BikeSounds(2);
		Assert.False(sound.bikeSounds[1].isPlaying || sound.bikeSounds[2].isPlaying);
	}
}
