/*
 * A serializable record of one level's settings: two rotation speeds, each with its own duration,
 * the count of balls placed at the start, the count of balls queued for the player, and a type.
 */
using System;

[Serializable]
public class Level {
	public float rotateTime_1 = 3f;
	public float rotateSpeed_1 = 50f;
	
	public float rotateTime_2 = 3f;
	public float rotateSpeed_2 = 100f;
	public int initBallNum = 10;
	public int ballNum = 10;

	public Level(float rotateSpeed1, float rotateSpeed2, float rotateTime1, float rotateTime2, int initBallNum, int ballNum) {
		rotateSpeed_1 = rotateSpeed1;
		rotateSpeed_2 = rotateSpeed2;
	
		rotateTime_1 = rotateTime1;
		rotateTime_2 = rotateTime2;

		this.initBallNum = initBallNum;
		this.ballNum = ballNum;
		// The six-argument form always sets type to 0.
		type = 0;
	}

	public Level(float rotateSpeed1, float rotateSpeed2, float rotateTime1, float rotateTime2, int initBallNum, int ballNum, int type) {
		rotateSpeed_1 = rotateSpeed1;
		rotateSpeed_2 = rotateSpeed2;
		
		rotateTime_1 = rotateTime1;
		rotateTime_2 = rotateTime2;
		
		this.initBallNum = initBallNum;
		this.ballNum = ballNum;
		this.type = type;
	}

	/// <summary>
	/// Set to 0 unless the seven-argument constructor supplies it.
	/// </summary>
	public int type = 0;
}
