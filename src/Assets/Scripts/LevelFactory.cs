using System;

[Serializable]
public class LevelFactory {
	public static Level[] levels = createLevels();

	// Level 1 turns one slow speed; then faster, with more balls, the second speed reversed (-1) or faster (1.5).
	private static Level[] createLevels() {
		float[] speedTurns = {1f, -1f, 1.5f};
		Level[] result = new Level[140];
		for(int i = 0; i < result.Length; i++) {
			float speed = 40f + i;
			int type = i%10 == 4 ? 1 : (i%10 == 9 ? 2 : 0);
			result[i] = new Level(speed, speed*speedTurns[i%3], 4f - i/50, 1f + i%3, 2 + i/35, 4 + i/14, type);
		}
		return result;
	}
}
