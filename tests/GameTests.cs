using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each thing a player does, played through the example as a player would; then the rules those rest on.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so each test has its own file; GetTempFileName
	/// creates it empty, which a test that saves nothing reads back as "".
	/// </summary>
	private string prefsFile = Path.GetTempFileName();

	// The game keeps static state: each test starts from the defaults, with a fresh prefs file.
	public GameTests() {
		Settings.currentLevel = 1;
		Settings.passLevel = 1;
		Settings.sound = true;
		// Restored because PassingTheLastLevelGoesBackToLevelOne lowers it to 1.
		Settings.TOTAL_LEVEL = LevelFactory.levels.Length;
	}

	// As if the player had got there: level unlocked and current, saved.
	private string startAt(int level) {
		// Load comes first so the two saves below write to this test's file, since SetInt writes
		// to the path last loaded.
		PlayerPrefs.Load(prefsFile);
		Settings.currentLevel = Settings.passLevel = level;
		Settings.saveCurrentLevel();
		Settings.savePassLevel();
		return Example.start(prefsFile);
	}

	private static string play(params string[] commands) {
		string output = "";
		foreach (string command in commands) {
			output += Example.run(command);
		}
		return output;
	}

	// Plays the current level from the menu, a tap after each wait, and lands its 4 balls apart.
	private static string playAndPass(string wait) {
		// Each run adds ten frames, so wait 1.5 is 100 frames, about 1.67 s, or at least about 67°
		// of turn at level 1's 40°/s between landings; the final wait 1 lets the pass play out.
		return play("tap PLAY GAME", wait, "tap", wait, "tap", wait, "tap", wait, "tap", "wait 1");
	}

	// Plays the current level from the menu and shoots at once onto a ball still at the bottom of the wheel.
	private static string playAndFail() {
		return play("tap PLAY GAME", "tap", "wait 2");
	}

	private static int firstWheelBallAngle(string output) {
		// Wheel balls placed at the start print an angle and no number, while queued balls print a
		// number and the shot ball prints both, so this matches only the placed balls and its
		// angle follows the wheel.
		return int.Parse(Regex.Match(output, @"^ball (\d+)°$", RegexOptions.Multiline).Groups[1].Value);
	}

	[Fact]
	public void StartShowsMenuFromSavedProgress() {
		string screen = startAt(3);
		Assert.Contains("playBt PLAY GAME\nchooseBt CHOOSE LEVEL\nsoundBt Sound is On\nrateBt\nmoreBt More Games\n", screen);
		Assert.Contains("levelText LEVEL 3\npassedLevelText PASSED LEVEL 3\n", screen);
	}

	[Fact]
	public void PlayShowsTheCurrentLevel() {
		startAt(2);
		string screen = play("tap PLAY GAME");
		Level level = LevelFactory.levels[1];
		Assert.Contains("scene: game\nsound: music\nmainCircleText 2\n", screen);
		Assert.Equal(level.initBallNum, Regex.Matches(screen, @"^ball \d+°$", RegexOptions.Multiline).Count);
		Assert.Equal(level.ballNum, Regex.Matches(screen, @"^ball \d+$", RegexOptions.Multiline).Count);
		Assert.Equal(level.rotateSpeed_2, Params.rotateSpeed_2);
		Assert.DoesNotContain("man", screen);
	}

	[Fact]
	public void ShootLandsTheTopBallAndTheWheelTurnsAtEachSpeedInTurn() {
		startAt(71);
		// Level 71 is index 70, with 4 + 70/14 = 9 balls to shoot, so the shot ball prints 9; ball
		// 1 is expected on screen only after that shot.
		Assert.DoesNotContain("ball 1\n", play("tap PLAY GAME"));
		string screen = play("tap");
		Assert.Matches(@"sound: inject\n(.|\n)*ball 9 \d+°\n", screen);
		Assert.Contains("ball 1\n", screen);

		// Level 71 turns 110°/s clockwise for 3 s, then back for 2 s.
		int first = firstWheelBallAngle(play("wait 0.6"));
		// Each wait 0.5 plus ten frames is 40 frames, or 0.667 s, so 110°/s gives about 73°;
		// turning clockwise lowers the angle, and adding 360 handles a wrap, so 10 then 297 gives
		// 73.
		int second = firstWheelBallAngle(play("wait 0.5"));
		Assert.InRange((first - second + 360) % 360, 72, 75);
		// One reading is skipped so the next two fall after the 3 s mark, in the reversed phase,
		// where the angle rises by the same amount.
		play("wait 0.5");
		int third = firstWheelBallAngle(play("wait 0.5"));
		int fourth = firstWheelBallAngle(play("wait 0.5"));
		Assert.InRange((fourth - third + 360) % 360, 72, 75);
	}

	[Fact]
	public void PassLevelRaisesAndSavesProgress() {
		Example.start(prefsFile);
		string screen = playAndPass("wait 1.5");
		Assert.Contains("stop: music\nsound: pass\n", screen);
		// Ball 1 is the last of level 1's four shots.
		Assert.Contains("ball 1 #00B67A\n", screen);
		Assert.Contains("scene: passed\n", screen);
		Assert.Contains("currentLevelKey=2", File.ReadAllText(prefsFile));
		Assert.Contains("passLevelKey=2", File.ReadAllText(prefsFile));
	}

	[Fact]
	public void FailLevelKeepsProgress() {
		Example.start(prefsFile);
		string screen = playAndFail();
		Assert.Contains("sound: inject\nstop: music\nsound: fail\n", screen);
		Assert.Matches(@"ball #D64242 \d+°\n", screen);
		// The shot ball, labelled 4, turns red, as does a wheel ball.
		Assert.Contains("ball 4 #D64242\n", screen);
		Assert.Contains("scene: failed\n", screen);
		Assert.Equal("", File.ReadAllText(prefsFile));
	}

	/// <summary>
	/// Level 5 is index 4, where i%10 == 4 gives type 1, shown as man1; level 10 is index 9, type
	/// 2, shown as man2. Level 10 is passed with four shots, and level 5 is failed by an at-once
	/// shot.
	/// </summary>
	[Theory]
	[InlineData(5, "man1", false)]
	[InlineData(10, "man2", true)]
	public void LevelTypeShowsItsManDuringPlayOnly(int level, string man, bool pass) {
		startAt(level);
		string screen = play("tap PLAY GAME");
		Assert.Contains(man + "\n", screen);
		Assert.DoesNotContain(man == "man1" ? "man2" : "man1", screen);
		if (pass) {
			play("wait 1", "tap", "wait 1", "tap", "wait 1", "tap", "wait 1");
		}
		string end = play("tap");
		Assert.Contains(pass ? "sound: pass" : "sound: fail", end);
		Assert.DoesNotContain(man, end);
	}

	[Theory]
	[InlineData("tap PLAY GAME", "scene: game\nsound: music\nmainCircleText 2\n")]
	[InlineData("tap CHOOSE LEVEL", "scene: choose\n")]
	[InlineData("tap homeBt", "scene: menu\n")]
	[InlineData("esc", "scene: menu\n")]
	public void PassedScreenLeadsOn(string command, string shown) {
		Example.start(prefsFile);
		string screen = playAndPass("wait 1.5");
		Assert.Contains("playBt PLAY GAME\nchooseLevelBt CHOOSE LEVEL\nhomeBt\npassedLevelText PASSED LEVEL 2\ncurrentLevelText LEVEL 2\n", screen);
		Assert.Contains(shown, play(command));
	}

	[Theory]
	[InlineData("tap RETRY LEVEL", "scene: game\nsound: music\nmainCircleText 1\n")]
	[InlineData("tap CHOOSE LEVEL", "scene: choose\n")]
	[InlineData("tap homeBt", "scene: menu\n")]
	[InlineData("esc", "scene: menu\n")]
	public void FailedScreenLeadsOn(string command, string shown) {
		Example.start(prefsFile);
		string screen = playAndFail();
		Assert.Contains("playBt RETRY LEVEL\nchooseLevelBt CHOOSE LEVEL\nhomeBt\npassedLevelText PASSED LEVEL 1\ncurrentLevelText LEVEL 1\n", screen);
		Assert.Contains(shown, play(command));
	}

	[Fact]
	public void ChooseAnUnlockedLevel() {
		startAt(3);
		string screen = play("tap CHOOSE LEVEL");
		// Levels below 3 print no colour, level 3 prints green and later levels grey; the first
		// board page stops at 70.
		Assert.Contains("levelBt 1\nlevelBt 2\nlevelBt 3 #00B67A\nlevelBt 4 #919191\n", screen);
		Assert.Contains("levelBt 70 #919191\n", screen);
		Assert.DoesNotContain("levelBt 71", screen);
		Assert.Contains("scene: menu\n", play("tap 2"));
		Assert.Equal(2, Settings.currentLevel);
		Assert.Contains("currentLevelKey=2", File.ReadAllText(prefsFile));
		Assert.Contains("levelText LEVEL 2\n", play("tap PLAY GAME", "esc"));
	}

	[Fact]
	public void SoundOffIsSavedAndSilent() {
		Example.start(prefsFile);
		string screen = play("tap Sound is On");
		Assert.Contains("sound: click\n", screen);
		Assert.Contains("soundBt Sound is Off\n", screen);
		Assert.Contains("soundSettingsKey=0", File.ReadAllText(prefsFile));
		// This covers the click, music, inject and fail sounds.
		Assert.DoesNotContain("sound:", playAndFail() + play("tap RETRY LEVEL", "wait 1.5", "tap", "wait 1.5", "tap"));
	}

	[Fact]
	public void RateAndMoreGamesOpenTheStore() {
		Example.start(prefsFile);
		Assert.Contains("open: " + RateUtils.RateUrl + "\n", play("tap rateBt"));
		Assert.Contains("open: " + RateUtils.OtherGamesUrl + "\n", play("tap More Games"));
	}

	[Fact]
	public void EscapeGoesBackToTheMenuThenQuits() {
		Example.start(prefsFile);
		Assert.Contains("scene: menu\n", play("tap PLAY GAME", "esc"));
		Assert.Contains("scene: menu\n", play("tap CHOOSE LEVEL", "esc"));
		// Esc on the menu sets PlayerLoop.quit, so capture prints only quit; the next start clears
		// it.
		Assert.Equal("quit\n", play("esc"));
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void ProgressComesBackAfterARestart() {
		Example.start(prefsFile);
		playAndPass("wait 1.5");
		play("tap homeBt", "tap Sound is On", "esc");
		// Statics are reset as a new process would have them, which leaves the prefs file as the
		// only source of level 2 and sound off.
		Settings.currentLevel = Settings.passLevel = 1;
		Settings.sound = true;
		string screen = Example.start(prefsFile);
		Assert.Contains("soundBt Sound is Off\n", screen);
		Assert.Contains("levelText LEVEL 2\npassedLevelText PASSED LEVEL 2\n", screen);
	}

	[Fact]
	public void UpdateLevelKeepsTheLevelBetweenOneAndTheUnlockedOne() {
		Settings.currentLevel = 5;
		Settings.passLevel = 3;
		// currentLevel 5 is above passLevel 3, so level 3 is used, with levels[2] turning at 40 +
		// 2 = 42 rather than 44; then 0 is raised to level 1, at 40.
		Params.updateLevel();
		Assert.Equal(LevelFactory.levels[2].rotateSpeed_1, Params.rotateSpeed);
		Settings.currentLevel = 0;
		Params.updateLevel();
		Assert.Equal(LevelFactory.levels[0].rotateSpeed_1, Params.rotateSpeed);
	}

	[Fact]
	public void PassingTheLastLevelGoesBackToLevelOne() {
		Settings.TOTAL_LEVEL = 1;
		Example.start(prefsFile);
		Assert.Contains("currentLevelText LEVEL 1\n", playAndPass("wait 1.5"));
		Assert.Equal(1, Settings.currentLevel);
		Assert.True(Settings.passLevel > Settings.TOTAL_LEVEL);
	}

	[Fact]
	public void LockedLevelsAndTheEndsOfTheBoardStayPut() {
		startAt(3);
		play("tap CHOOSE LEVEL");
		Assert.DoesNotContain("scene:", play("tap 4"));
		Assert.Contains("levelBt 1\n", play("tap previewBt"));
		// With 70 levels a page, two nexts stop on the page with 71 to 140.
		Assert.Contains("levelBt 140 #919191\n", play("tap nextBt", "tap nextBt"));
		Assert.Contains("levelBt 71 #919191\n", play("tap previewBt", "tap nextBt"));
		Assert.Equal(3, Settings.currentLevel);
	}

	[Fact]
	public void TapWithNoBallLeftIsIgnored() {
		Example.start(prefsFile);
		// The fifth tap finds no ball left, so it adds neither an inject nor a second pass.
		string screen = play("tap PLAY GAME", "wait 1.5", "tap", "wait 1.5", "tap", "wait 1.5", "tap", "wait 1.5", "tap", "tap", "wait 1");
		Assert.Single(Regex.Matches(screen, "sound: pass"));
		Assert.Equal(4, Regex.Matches(screen, "sound: inject").Count);
		Assert.Contains("scene: passed\n", screen);
	}
}
