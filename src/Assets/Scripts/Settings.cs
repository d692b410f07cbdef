/*
 * Holds progress and the sound setting in static fields and saves them to PlayerPrefs under three
 * keys. The scene constants are build indices passed to Application.LoadLevel.
 */
using UnityEngine;
using System;

[Serializable]	
public class Settings {
	private static string currentLevelKey 		= "com.weldatix.magicwheel.currentLevelKey";
	private static string passLevelKey 			= "com.weldatix.magicwheel.passLevelKey";
	private static string soundSettingsKey 		= "com.weldatix.magicwheel.soundSettingsKey";

	public static int TOTAL_LEVEL 				= LevelFactory.levels.Length;
	public static int MENU						= 0;
	public static int GAME 						= 1;
	public static int CHOOSE 					= 2;
	public static int PASSED 					= 3;
	public static int FAILED					= 4;

	public static bool sound 					= true;

	public static int currentLevel 				= 1;
	public static int passLevel 				= 1;

	/// <summary>
	/// Plays only when sound is on, so every button click follows the toggle.
	/// </summary>
	public static void playSound(AudioSource au) {
		if(sound) {
			au.Play ();
		}
	}

	public static void playBgMusic(AudioSource au) {
		// Music starts only when sound is on and the source is not already playing, so repeated
		// calls don't restart it.
		if(sound && !au.isPlaying) {
			au.Play ();
		}
	}

	public static void stopBgMusic(AudioSource au) {
		if(sound && au.isPlaying) {
			au.Stop();
		}
	}

	/// <summary>
	/// A key that was never written leaves the field at its default (level 1, sound on). Sound is
	/// stored as 1 or 0.
	/// </summary>
	public static void readDataSaved() {
		if(PlayerPrefs.HasKey(currentLevelKey)) {
			currentLevel = PlayerPrefs.GetInt(currentLevelKey);			
		}

		if(PlayerPrefs.HasKey(passLevelKey)) {
			passLevel = PlayerPrefs.GetInt(passLevelKey);			
		}

		if(PlayerPrefs.HasKey(soundSettingsKey)) {
			sound = PlayerPrefs.GetInt(soundSettingsKey) != 0;
		}
	}
	
	public static void saveCurrentLevel() {
		PlayerPrefs.SetInt (currentLevelKey, currentLevel);
	}
	
	public static void savePassLevel() {
		PlayerPrefs.SetInt (passLevelKey, passLevel);
	}
	
	public static void saveSoundSettings() {
		PlayerPrefs.SetInt (soundSettingsKey, sound ? 1 : 0);
	}
}
