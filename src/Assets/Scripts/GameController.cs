/*
 * Runs one level. It places initBallNum spinning balls evenly around the centre and a numbered
 * queue of ballNum balls below it. Each tap shoots the front ball up to INIT_POS, where it starts
 * spinning, and moves the rest up one slot. Params.rotateSpeed alternates between two speeds on
 * timers. A collision (isStop without isPassed) plays the fail sound and sets isGameOver after a
 * delay. If the last ball is running with no stop, the level is passed. Once a ball's end
 * animation sets closedLevel, Settings is updated and the passed or failed scene loads.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	private static Color[] CAMERA_COLORS = {
		new Color(30/255f, 126/255f, 144/255f),
		new Color(131/255f, 92/255f, 41/255f),
		new Color(86/255f, 47/255f, 126/255f),
		new Color(37/255f, 37/255f, 150/255f),
		new Color(77/255f, 71/255f, 62/255f),
		new Color(56/255f, 142/255f, 60/255f),
		new Color(63/255f, 81/255f, 181/255f),
		new Color(236/255f, 64/255f, 122/255f),
		new Color(171/255f, 71/255f, 188/255f),
		new Color(142/255f, 36/255f, 170/255f),
		new Color(228/255f, 95/255f, 86/255f),
		new Color(74/255f, 170/255f, 165/255f),
		new Color(53/255f, 64/255f, 79/255f),
		new Color(38/255f, 1/255f, 38/255f),
		new Color(89/255f, 50/255f, 60/255f),
		new Color(140/255f, 105/255f, 84/255f),
		new Color(182/255f, 116/255f, 0/255f),
		new Color(0/255f, 160/255f, 62/255f),
		new Color(36/255f, 168/255f, 172/255f),
		new Color(0/255f, 135/255f, 203/255f),
		new Color(152/255f, 35/255f, 149/255f)
	};

	private static Vector3 INIT_POS = new Vector3(0, 25, 0);
	private static float Y_STEP = 13f;
	private static float Y_QUEUE_MAX = 0;
	private static float BALL_QUEUE_MOVE_SPEED = 200f;
	private static float BALL_MOVE_SPEED = 400f;
	
	private static Color FAILED_COLOR = new Color(200/255f, 99/255f, 99/255f);
	private static Color PASSED_COLOR = new Color(87/255f, 204/255f, 175/255f);

	public GameObject ballPrefab;
	public GameObject mainCamera;
	public GameObject mainCircleText;
	public GameObject man1;
	public GameObject man2;

	private float rotateTime = 0f;
	private int currentBall;
	private GameObject[] balls;
	private CircleController latestBallScript;

	private AudioSource injectSound;
	private AudioSource passSound;
	private AudioSource failSound;
	private AudioSource bgMusic;

	private bool isPlayFailed;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		if (Params.initBallNum > 0) {
			//ball init
			float divAngle = 360f/Params.initBallNum;
			for(int i = 0; i < Params.initBallNum; i++) {
				GameObject ball = (GameObject) Instantiate(ballPrefab, INIT_POS, Quaternion.Euler(0, 0, i*divAngle));
				CircleController circleController = ball.GetComponent<CircleController>();
				circleController.doRun();
			}
		}

		balls = new GameObject[Params.ballNum];

		for (int i = balls.Length-1; i >= 0; i--) {
			// The front ball, balls[last], sits at y = 0 and each lower index sits 13 further
			// down; with 3 balls the y values are 0, −13 and −26.
			Vector3 pos = new Vector3(0,  Y_QUEUE_MAX - (balls.Length-1-i)*Y_STEP, 0);
			balls[i] = (GameObject) Instantiate(ballPrefab, pos, ballPrefab.transform.rotation);
			CircleController circleController = balls[i].GetComponent<CircleController>();
			circleController.setText((i+1) + "");
		}

		if (Params.type == 1) {
			man1.SetActive(true);
		} else if(Params.type == 2) {
			man2.SetActive(true);
		}
		mainCircleText.GetComponent<TextMesh>().text = Settings.currentLevel + "";
		currentBall = balls.Length -1;
		// balls[0] is shot last, so once it is running every ball has been placed.
		latestBallScript = balls[0].GetComponent<CircleController>();

		AudioSource[] audioSources = GetComponents<AudioSource>();
		// Relies on the object carrying at least four AudioSources in this order.
		injectSound = audioSources[0];
		passSound = audioSources[1];
		failSound = audioSources[2];
		bgMusic = audioSources[3];
		
		isPlayFailed = false;

		Settings.playBgMusic (bgMusic);
	}

	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(Settings.MENU);
			return;
		}
		// Switches speed when the current phase's time runs out, and resets the timer for the next
		// phase.
		if (Params.rotateSpeed == Params.rotateSpeed_1) {
			if (rotateTime >= Params.rotateTime_1) {
				rotateTime = 0;
				Params.rotateSpeed = Params.rotateSpeed_2;
			}
		}
		else {
			if (rotateTime >= Params.rotateTime_2) {
				rotateTime = 0;
				Params.rotateSpeed = Params.rotateSpeed_1;
			}
		}
		rotateTime += Time.deltaTime;

		if(Input.GetMouseButtonDown (0)) {
			// The queue is empty once currentBall drops below zero, and later taps do nothing.
			if(currentBall < 0) {
				return;
			}
		    Settings.playSound (injectSound);
			for(int i = 0; i < currentBall; i++) {
				// Each queued ball moves to the next ball's position at 200 units per second; a
				// 13-unit gap takes 0.065 s.
				float overTime = (balls[i+1].transform.localPosition.y - balls[i].transform.localPosition.y)/BALL_QUEUE_MOVE_SPEED;
				StartCoroutine(MoveObject(balls[i], balls[i].transform.localPosition, balls[i+1].transform.localPosition, overTime));
			}
			// The front ball travels from y = 0 to 25 at 400 units per second, 0.0625 s, and
			// starts spinning on arrival.
			float time = (INIT_POS.y - balls[currentBall].transform.localPosition.y)/BALL_MOVE_SPEED;
			StartCoroutine(MoveObject(balls[currentBall], balls[currentBall].transform.localPosition, INIT_POS, time, true));
			currentBall--;
		}

		// isStop without isPassed can only come from a ball collision.
		if(Params.isStop && !Params.isPassed) {
			// The flag keeps the fail sound and music stop to a single time.
			if(!isPlayFailed) {
				isPlayFailed = true;
				Settings.stopBgMusic(bgMusic);
				Settings.playSound (failSound);
			}

			if(man1.activeSelf) {
				man1.SetActive(false);
			}
			if(man2.activeSelf) {
				man2.SetActive(false);
			}

			StartCoroutine(failedSched(0.5f));
		}

		// The last ball spinning while the game is not stopped means all balls were placed without
		// a hit.
		if(latestBallScript.isRunning()&& ! Params.isStop) {
			Settings.stopBgMusic(bgMusic);
			Settings.playSound (passSound);

			if(man1.activeSelf) {
				man1.SetActive(false);
			}
			if(man2.activeSelf) {
				man2.SetActive(false);
			}
			Params.isStop = true;
			Params.isPassed = true;
		}

		if(Params.closedLevel) {
			if(Params.isPassed) {
				// Passing the final level sets passLevel to TOTAL_LEVEL + 1 and wraps currentLevel
				// back to 1.
				Settings.currentLevel++;
				if(Settings.passLevel<Settings.currentLevel) {
					Settings.passLevel = Settings.currentLevel;
					Settings.savePassLevel();
				}

				if(Settings.currentLevel > Settings.TOTAL_LEVEL) {
					Settings.currentLevel = 1;
				}
				Settings.saveCurrentLevel();

				Application.LoadLevel(Settings.PASSED);
			} else {
				Application.LoadLevel(Settings.FAILED);
			}

		}
	}

	IEnumerator MoveObject (GameObject go, Vector3 source, Vector3 target, float overTime, bool isShowLine = false) {
		float startTime = Time.time;
		// Movement stops as soon as the game is stopped, and the ball is not snapped to its
		// target.
		while(Time.time < startTime + overTime && !Params.isStop)
		{
			go.transform.localPosition = Vector3.Lerp(source, target, (Time.time - startTime)/overTime);
			yield return null;
		}
		if (!Params.isStop) {
			go.transform.localPosition = target;
			if(isShowLine) {
				CircleController script = go.GetComponent<CircleController>();
				script.doRun();
			}
		}
	}

	/// <summary>
	/// Waits overTime seconds before setting isGameOver, which triggers the balls' fail animation.
	/// </summary>
	private IEnumerator failedSched(float overTime) {
		float startTime = Time.time;
		while(Time.time < startTime + overTime)
		{
			yield return null;
		}
		Params.isGameOver = true;
	}

}
