using UnityEngine;

/// <summary>
/// The main menu's settings panel: the music and sound sliders set the levels and the volumes.
/// </summary>
public class SettingsMenuScript : MonoBehaviour
{
	public UISlider musicSlider;
	public UISlider soundSlider;

	void Awake ()
	{
		// Full when nothing is stored yet.
		musicSlider.value = PlayerPrefs.GetFloat("MusicLevel", 1f);
		soundSlider.value = PlayerPrefs.GetFloat("SoundLevel", 1f);
	}

	public void MusicSliderChange()
	{
		SoundEffects.fMusicLevel = musicSlider.value;
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().SetMusicVolume();
	}

	public void SoundSliderChange()
	{
		SoundEffects.fSoundLevel = soundSlider.value;
		GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>().SetSoundVolume();
	}
}
