/*
 * Serializable set of user settings. New instances take the current screen resolution and
 * fullscreen state as defaults. InvokeSettings pushes the values into Localization,
 * SoundController and Screen, with the device deciding which values apply.
 */
using UnityEngine;
using System;

[Serializable]
public class SettingsConfiguration {

	public ScreenOrientation orientation;
	public string language;
	public bool musicOn;
	public bool soundOn;
	public float musicVolume;
	public float soundVolume;
	public int resolution_width;
	public int resolution_height;
	public bool fullscreenOn;


	public SettingsConfiguration()
	{
		orientation = ScreenOrientation.AutoRotation;
		language = "english";
		musicOn = true;
		soundOn = true;
		musicVolume = 1f;
		soundVolume = 1f;
		// Read at construction, so a fresh instance matches the display it is created on.
		resolution_width = Screen.currentResolution.width;
		resolution_height = Screen.currentResolution.height;
		fullscreenOn = Screen.fullScreen;
	}

	public void InvokeSettings()
	{
		// The language is applied on every device, before the device switch.
		Localization.currentLanguage = language;
		// PC applies volume levels and resolution; tablet and phone apply on/off toggles and
		// orientation instead. Other device values apply only the language.
		switch (DeviceChange.device)
		{
			case Device.PC:
				// Requires SoundController.instance to be set before InvokeSettings runs.
				SoundController.instance.Volume_music = musicVolume;
				SoundController.instance.Volume_effects = soundVolume;
				// Applies the resolution and the fullscreen choice together.
				Screen.SetResolution (resolution_width, resolution_height, fullscreenOn);
				break;
			case Device.Tablet:
			case Device.Phone:
				SoundController.instance.ToggleSound (soundOn);
				SoundController.instance.ToggleMusic (musicOn);
				Screen.orientation = orientation;
				break;
		}
	}
}
