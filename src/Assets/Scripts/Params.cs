/*
 * Holds the current level's gameplay values in static fields shared across scenes. updateLevel
 * clears the round's state flags and copies one Level entry from LevelFactory into these fields.
 */
using UnityEngine;
using System;

[Serializable]	
public class Params {
	public static float rotateSpeed 	= 50f;
	public static float rotateTime_1 	= 3f;
	public static float rotateSpeed_1 	= 50f;
	public static float rotateTime_2 	= 3f;
	public static float rotateSpeed_2 	= 100f;
	public static int initBallNum 		= 10;
	public static int ballNum 			= 10;

	public static bool isStop;
	public static bool isGameOver;
	public static bool isPassed;
	public static bool closedLevel;
	public static int type;

	public static void updateLevel() {
		isStop 			= false;
		isGameOver 		= false;
		isPassed 		= false;
		closedLevel 	= false;
		// Converts the 1-based level number to an index clamped to 0..passLevel-1; for example,
		// currentLevel 5 with passLevel 3 gives index 2.
		int levelId = Settings.currentLevel - 1;
		levelId = Mathf.Max (0, levelId);
		levelId = Mathf.Min (levelId, Settings.passLevel - 1);
		Level level = LevelFactory.levels [levelId];
		rotateTime_1 	= level.rotateTime_1;
		rotateTime_2 	= level.rotateTime_2;
		rotateSpeed_1 	= level.rotateSpeed_1;
		rotateSpeed_2 	= level.rotateSpeed_2;
		initBallNum 	= level.initBallNum;
		ballNum 		= level.ballNum;
		type 			= level.type;

		// Play starts at the first phase's speed.
		rotateSpeed = rotateSpeed_1;
	}
}
