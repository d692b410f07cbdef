/*
 * Opens fixed store URLs through Application.OpenURL, one to rate this app and one that lists
 * other games.
 */
using UnityEngine;
using System;

[Serializable]	
public class RateUtils {
	public const string OtherGamesUrl 			= "market://search?q=pub:Example%20Games";
	public const string RateUrl 				= "market://details?id=com.examplegames.magicwheel";

	public static void Rate() {
		Application.OpenURL (RateUrl);
	}
	
	public static void OtherGames() {
		Application.OpenURL (OtherGamesUrl);
	}
}
