/*
 * Drives one ball. After doRun it spins about its own z axis at the shared Params.rotateSpeed
 * until Params.isStop is set, and any trigger contact sets that flag and paints the ball and its
 * line red. When Params reports a pass or a game over, it plays a short end animation and then
 * sets Params.closedLevel, which GameController waits for.
 */
using System.Collections;
using UnityEngine;

public class CircleController : MonoBehaviour {

	private static Color BALL_FAIL_COLOR = new Color(214/255f, 66/255f, 66/255f);
	private static Color BALL_PASSED_COLOR = new Color(0/255f, 182/255f, 122/255f);

	public GameObject line;
	public GameObject textNum;

	private bool run = false;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		// Zero gravity keeps the ball from falling under physics.
		rb2D.gravityScale = 0;
		rb2D.mass = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Params.isPassed) {
			GetComponent<SpriteRenderer>().color = BALL_PASSED_COLOR;
			line.GetComponent<SpriteRenderer>().color = BALL_PASSED_COLOR;
			StartCoroutine(runPassed(0.8f));
		} else if(Params.isGameOver) {
			StartCoroutine(runFailed(0.8f));
		}

		// Once the game is stopped, rotation halts, but the end animations above still start.
		if (Params.isStop)
		    return;

		if (run) {
			transform.Rotate (Vector3.back * Params.rotateSpeed * Time.deltaTime, Space.Self);
		}
	}

	/// <summary>
	/// Touching another ball's trigger is what stops the game as a failure.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		Params.isStop = true;
		GetComponent<SpriteRenderer>().color = BALL_FAIL_COLOR;
		line.GetComponent<SpriteRenderer>().color = BALL_FAIL_COLOR;
	}

	public void doRun() {
		// Repeated calls do nothing; the line renderer is turned on only the first time.
		if (!run) {
			GetComponent<LineRenderer>().enabled = true;
			run = true;
		}
	}

	public void setText(string text) {
		textNum.GetComponent<TextMesh>().text = text;
	}

	public bool isRunning() {
		return run;
	}
	
	#region IEnumerator
	private IEnumerator runFailed(float overTime)
	{
		var startTime = Time.time;
		while(Time.time < startTime + overTime)
		{
			// Eases from the current rotation back to zero, with a blend weight that grows with
			// elapsed time.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), (Time.time-startTime)/overTime);
			yield return null;
		}
		transform.rotation = Quaternion.Euler(0, 0, 0);
		Params.closedLevel = true;
	}
	
	private IEnumerator runPassed(float overTime)
	{
		var startTime = Time.time;
		// The target keeps x and z and sets y to three times x, stretching the ball.
		var target = new Vector3(transform.localScale.x, transform.localScale.x*3, transform.localScale.z);
		while(Time.time < startTime + overTime)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, target, (Time.time-startTime)/overTime);
			yield return null;
		}
		transform.localScale = target;
		Params.closedLevel = true;
	}
	#endregion
}
