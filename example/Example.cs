// The start of Magic Wheel here. It plays Unity's part for the game: builds each screen's objects and wires them into
// the screen's controller (what a Unity scene holds), runs the stand-in's frames, and turns typed commands into taps
// and key presses. After each command it prints what is on screen, a line an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Example {
	/// <summary>
	/// Indexed by the scene number buildScene gets, so this order has to follow Settings' scene
	/// numbers.
	/// </summary>
	private static string[] SCENE_NAMES = {"menu", "game", "choose", "passed", "failed"};
	/// <summary>
	/// Frames run after every command so the screen has settled before it is printed.
	/// </summary>
	private static int FEW_FRAMES = 10;
	/// <summary>
	/// Inside the screen that onScreen allows (|x| ≤ 60, |y| ≤ 100), but on no object that
	/// buildScene places.
	/// </summary>
	private static Vector3 EMPTY_SPOT = new Vector3(55, -95, 0);

	private static List<GameObject> made;

	public static void Main() {
		Console.WriteLine(start("magicwheel.prefs"));
		string command;
		// Stops when a frame quits or input runs out.
		while(!PlayerLoop.quit && (command = Console.ReadLine()) != null) {
			Console.WriteLine(run(command));
		}
	}

	public static string start(string prefsFile) {
		return capture(() => {
			PlayerPrefs.Load(prefsFile);
			// Set before the first LoadScene so the menu is built here too.
			PlayerLoop.sceneBuilder = buildScene;
			// Reset so that starting again in the same process runs frames; runFrames does nothing
			// while quit is set.
			PlayerLoop.quit = false;
			PlayerLoop.LoadScene(Settings.MENU);
			runFrames(FEW_FRAMES);
		});
	}

	public static string run(string command) {
		return capture(() => {
			// At most two parts, so a name may hold spaces: "tap PLAY GAME" gives "tap" and "PLAY
			// GAME".
			string[] words = command.Trim().Split(' ', 2);
			float seconds;
			if(words[0] == "tap") {
				tap(words.Length > 1 ? words[1] : null);
			} else if(words[0] == "esc") {
				Input.keyDown = KeyCode.Escape;
				runFrames(1);
			} else if(words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				// At 60 frames a second, "wait 1.5" runs 90 frames; the cast drops any part frame.
				runFrames((int) (seconds * 60));
			} else {
				Console.WriteLine("commands: tap NAME, tap, esc, wait S");
			}
			// Runs even after an unknown command or a missed tap.
			runFrames(FEW_FRAMES);
		});
	}

	/// <summary>
	/// Collects all that the game writes while the action runs, then the screen, and puts the
	/// console back.
	/// </summary>
	private static string capture(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		action();
		// Once quit, the screen is not printed.
		Console.Write(PlayerLoop.quit ? "quit\n" : screen());
		Console.SetOut(console);
		return output.ToString();
	}

	private static void runFrames(int count) {
		for(int i = 0; i < count && !PlayerLoop.quit; i++) {
			PlayerLoop.RunFrame();
		}
	}

	// The mouse goes down for one frame and up the next, on the object named or shown so, or on an empty spot.
	private static void tap(string name) {
		Vector3 point = EMPTY_SPOT;
		if(name != null) {
			// The first match in PlayerLoop.objects() order wins; objects off screen are never
			// tapped.
			GameObject target = PlayerLoop.objects().Find(go => onScreen(go) && (go.name == name || label(go) == name));
			if(target == null) {
				Console.WriteLine("no " + name + " on screen");
				return;
			}
			point = target.transform.position;
		}
		Input.mousePosition = point;
		// Down and up fall on separate frames, so scripts see each in its own frame.
		Input.mouseDown = true;
		runFrames(1);
		Input.mouseUp = true;
		runFrames(1);
	}

	private static string screen() {
		string lines = "";
		foreach(GameObject go in PlayerLoop.objects()) {
			Transform parent = go.transform.parent;
			// Only the topmost shown object of a family gets a line, and its children's text joins
			// it through label, as in "playBt PLAY GAME".
			if(onScreen(go) && shown(go) && (parent == null || !shown(parent.gameObject))) {
				string[] parts = {go.name, label(go), colour(go), angle(go)};
				// Empty parts are dropped, so a white, unturned object without text prints only
				// its name, as rateBt does.
				lines += string.Join(" ", parts.Where(part => part != "")) + "\n";
			}
		}
		return lines;
	}

	private static bool onScreen(GameObject go) {
		Vector3 position = go.transform.position;
		return Math.Abs(position.x) <= 60 && Math.Abs(position.y) <= 100;
	}

	private static bool shown(GameObject go) {
		return go.GetComponent<SpriteRenderer>() != null || go.GetComponent<TextMesh>() != null;
	}

	// Its text and its children's, line breaks read as spaces.
	private static string label(GameObject go) {
		IEnumerable<string> texts = go.GetComponentsInChildren<TextMesh>().Select(text => text.text).Where(text => text != "");
		return string.Join(" ", texts).Replace("\n", " ");
	}

	private static string colour(GameObject go) {
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		// Only called for shown objects, so with no sprite there is a TextMesh.
		Color c = sprite != null ? sprite.color : go.GetComponent<TextMesh>().color;
		// Pure white prints nothing; alpha is never shown.
		if(c.r == 1 && c.g == 1 && c.b == 1) {
			return "";
		}
		// Each channel is scaled to 0–255: 0, 0.714 and 0.478 give "#00B67A".
		return "#" + string.Concat(new float[] {c.r, c.g, c.b}.Select(v => ((int) Math.Round(v * 255)).ToString("X2")));
	}

	private static string angle(GameObject go) {
		// Rounded before the modulo, so 359.6° becomes 360 and then prints as nothing.
		double degrees = Math.Round(go.transform.rotation.eulerAngles.z) % 360;
		return degrees == 0 ? "" : degrees + "°";
	}

	// The objects of scene number index by Settings' numbers, one for each public GameObject field of its controller,
	// named after the field and wired into it; prefabs are kept out of the scene.
	private static GameObject[] buildScene(int scene) {
		Console.WriteLine("scene: " + SCENE_NAMES[scene]);
		made = new List<GameObject>();
		GameObject controller = make("controller", null, 0, 0);
		GameObject prefab = null;
		MonoBehaviour script;
		if(scene == Settings.MENU) {
			script = controller.AddComponent<MenuController>();
			addSound(controller, "click");
			makeButton("playBt", 0, 40, 15, "playText");
			makeButton("chooseBt", 0, 5, 12, "chooseText");
			makeButton("soundBt", -35, -40, 10, "soundText");
			makeButton("rateBt", 0, -40, 10, null);
			makeButton("moreBt", 35, -40, 10, "moreText");
			makeText("levelText", null, 0, 85);
			makeText("passedLevelText", null, 0, 75);
		} else if(scene == Settings.GAME) {
			GameController game = controller.AddComponent<GameController>();
			foreach(string clip in new string[] {"inject", "pass", "fail", "music"}) {
				addSound(controller, clip);
			}
			make("mainCamera", null, 0, 0);
			makeText("mainCircleText", null, 0, 25);
			foreach(string man in new string[] {"man1", "man2"}) {
				// man1 stands left and man2 right; both start hidden.
				GameObject go = make(man, null, man == "man1" ? -40 : 40, 70);
				go.AddComponent<SpriteRenderer>();
				go.SetActive(false);
			}
			// The ball's own position is the wheel's centre once on it; its head, which touches, is 20 below.
			prefab = makeButton("ball", 0, 0, 2.5f, "textNum");
			prefab.GetComponent<Collider2D>().offset = new Vector2(0, -20);
			prefab.AddComponent<Rigidbody2D>();
			prefab.AddComponent<LineRenderer>().enabled = false;
			// A child of the prefab, so each copy brings its own line.
			make("line", prefab, 0, 0).AddComponent<SpriteRenderer>();
			// Wired from all of this scene's objects, so its fields named textNum or line get the
			// prefab's children.
			wire(prefab.AddComponent<CircleController>());
			game.ballPrefab = prefab;
			script = game;
		} else if(scene == Settings.CHOOSE) {
			ChooseLevelController choose = controller.AddComponent<ChooseLevelController>();
			addSound(controller, "click");
			make("board", null, 0, 0);
			makeButton("previewBt", -40, -60, 8, null);
			makeButton("homeBt", 0, -60, 8, null);
			makeButton("nextBt", 40, -60, 8, null);
			prefab = makeButton("levelBt", 0, 0, 6, "text");
			wire(prefab.AddComponent<LevelButtonController>());
			choose.levelBtPrefab = prefab;
			script = choose;
		} else {
			script = scene == Settings.PASSED ? controller.AddComponent<PassedLevelController>() : controller.AddComponent<FailedLevelController>();
			addSound(controller, "click");
			makeButton("playBt", 0, 30, 15, "playGameText");
			makeButton("chooseLevelBt", 0, 0, 12, "chooseLevelText");
			makeButton("homeBt", 0, -40, 10, null);
			makeText("passedLevelText", null, 0, 85);
			makeText("currentLevelText", null, 0, 75);
		}
		wire(script);
		// Children come with their parents, and the prefab stays out so only its copies appear.
		return made.FindAll(go => go.transform.parent == null && go != prefab).ToArray();
	}

	private static void wire(MonoBehaviour script) {
		foreach(GameObject go in made) {
			// A field without a same-named object keeps its value, and an object without a
			// matching field is skipped.
			script.GetType().GetField(go.name)?.SetValue(script, go);
		}
	}

	// x and y on screen; a child is put on its parent.
	private static GameObject make(string name, GameObject parent, float x, float y) {
		GameObject go = new GameObject(name);
		// Set before parenting; makeButton passes its text the button's own x and y.
		go.transform.localPosition = new Vector3(x, y, 0);
		if(parent != null) {
			go.transform.parent = parent.transform;
		}
		made.Add(go);
		return go;
	}

	private static GameObject makeButton(string name, float x, float y, float radius, string textName) {
		GameObject go = make(name, null, x, y);
		go.AddComponent<SpriteRenderer>();
		// The radius is how far from the centre a tap still hits.
		go.AddComponent<Collider2D>().radius = radius;
		if(textName != null) {
			makeText(textName, go, x, y);
		}
		return go;
	}

	private static void makeText(string name, GameObject parent, float x, float y) {
		make(name, parent, x, y).AddComponent<TextMesh>();
	}

	private static void addSound(GameObject go, string clip) {
		go.AddComponent<AudioSource>().clip = clip;
	}
}
