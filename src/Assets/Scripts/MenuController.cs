/*
 * Drives the main menu scene. It loads saved progress, labels the buttons and turns mouse presses
 * into button actions. A press raycasts at the cursor, records the first object hit and enlarges
 * it by 5%. A release restores every button's stored scale and fires an action only when the
 * object under the cursor is the same button that was pressed, so dragging off a button cancels
 * it. Each action plays the click sound when sound is on, then loads another scene, toggles and
 * saves the sound setting, or opens an external URL.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public GameObject playText;
	public GameObject chooseText;
	public GameObject levelText;
	public GameObject passedLevelText;
	public GameObject soundText;
	public GameObject moreText;
	
	public GameObject playBt;
	public GameObject soundBt;
	public GameObject chooseBt;
	public GameObject rateBt;
	public GameObject moreBt;

	private Vector3 playScl;
	private Vector3 soundScl;
	private Vector3 chooseScl;
	private Vector3 rateScl;
	private Vector3 moreScl;

	private GameObject selectedObj;

	private AudioSource buttonClick;

	/// <summary>
	/// Awake runs before Start, so the saved level and sound values are in Settings before Start
	/// reads them to build the labels and level parameters.
	/// </summary>
	void Awake() {
		Settings.readDataSaved ();
	}

	void Start () {
		Application.targetFrameRate = 60;

		// The original scales are captured before any press so that Mouse Up can reset the buttons
		// exactly, without dividing out the 1.05 factor.
		playScl = playBt.transform.localScale;
		soundScl = soundBt.transform.localScale;
		chooseScl = chooseBt.transform.localScale;
		rateScl = rateBt.transform.localScale;
		moreScl = moreBt.transform.localScale;

		buttonClick = GetComponent<AudioSource> ();

		playText.GetComponent<TextMesh> ().text = "PLAY\nGAME";
		chooseText.GetComponent<TextMesh> ().text = "CHOOSE\nLEVEL";
		soundText.GetComponent<TextMesh> ().text = "Sound\nis On";
		moreText.GetComponent<TextMesh> ().text = "More\nGames";

		// Loads the stored level's values into Params, which clamps the level index to the range
		// of passed levels.
		Params.updateLevel ();

		updateLevelText ();
		updateSoundButton ();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		//Mouse Down
		else if (Input.GetMouseButtonDown(0)) {
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// A zero direction makes RaycastAll act as a point test, returning the 2D colliders
			// that overlap the cursor position.
			RaycastHit2D[ ] hits = Physics2D.RaycastAll (worldPoint, Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider != null) {
					GameObject obj = hit.collider.gameObject;
					selectedObj = obj;
					obj.transform.localScale = obj.transform.localScale*1.05f;
					break;
				}
			}			
		}
		//Mouse Up
		else if (Input.GetMouseButtonUp(0)) {

			playBt.transform.localScale = playScl;
			soundBt.transform.localScale = soundScl;
			chooseBt.transform.localScale = chooseScl;
			rateBt.transform.localScale = rateScl;
			moreBt.transform.localScale = moreScl;

			Vector3 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[ ] hits = Physics2D.RaycastAll (worldPoint, Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if(hit.collider.gameObject == playBt && selectedObj == playBt) {
						onPlayClick();
					} else if(hit.collider.gameObject == soundBt && selectedObj == soundBt) {
						onSoundClick();
					} else if(hit.collider.gameObject == chooseBt && selectedObj == chooseBt) {
						onChooseClick();
					} else if(hit.collider.gameObject == rateBt && selectedObj == rateBt) {
						onRateClick();
					} else if(hit.collider.gameObject == moreBt && selectedObj == moreBt) {
						onMoreClick();
					}
				}
			}
		}
	}

	void onPlayClick() {
		Settings.playSound (buttonClick);
		Params.updateLevel();
		Application.LoadLevel (Settings.GAME);
	}

	void onSoundClick() {
		Settings.playSound (buttonClick);
		// The setting is toggled and then written to PlayerPrefs so it survives a restart; the
		// click above plays under the old setting.
		Settings.sound = !Settings.sound;
		Settings.saveSoundSettings ();
		updateSoundButton ();
	}

	void onChooseClick() {
		Settings.playSound(buttonClick);
		Application.LoadLevel (Settings.CHOOSE);
	}

	void onRateClick() {
		Settings.playSound(buttonClick);
		RateUtils.Rate ();
	}

	void onMoreClick() {
		Settings.playSound(buttonClick);
		RateUtils.OtherGames ();
	}

	private void updateLevelText() {
		levelText.GetComponent<TextMesh> ().text = "LEVEL " + Settings.currentLevel;
		passedLevelText.GetComponent<TextMesh> ().text = "PASSED LEVEL " + Settings.passLevel;
	}

	private void updateSoundButton() {
		soundText.GetComponent<TextMesh> ().text = Settings.sound ? "Sound\nis On" : "Sound\nis Off";
	}
}
