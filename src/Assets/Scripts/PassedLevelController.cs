/*
 * Runs the level-passed screen. It shows the passed and current level numbers and handles three
 * buttons with the same press-and-release pattern as the main menu. A press enlarges the first
 * collider under the cursor by 10% and records it. A release restores the three stored scales and
 * fires a button's action only if that button was both pressed and released on. Escape and the
 * home button return to the menu scene. The other buttons load the level chooser, or reload the
 * game after refreshing Params.
 */
using UnityEngine;

public class PassedLevelController : MonoBehaviour {
	public GameObject playGameText;
	public GameObject chooseLevelText;
	public GameObject passedLevelText;
	public GameObject currentLevelText;

	public GameObject chooseLevelBt;
	public GameObject homeBt;
	public GameObject playBt;

	private Vector3 chooseLevelScl;
	private Vector3 homeScl;
	private Vector3 playScl;

	private GameObject selectedObj;

	private AudioSource buttonClick;

	void Start () {
		Application.targetFrameRate = 60;

		playGameText.GetComponent<TextMesh> ().text = "PLAY\nGAME";
		chooseLevelText.GetComponent<TextMesh> ().text = "CHOOSE\nLEVEL";
		passedLevelText.GetComponent<TextMesh> ().text = "PASSED LEVEL " + Settings.passLevel;
		currentLevelText.GetComponent<TextMesh> ().text = "LEVEL " + Settings.currentLevel;

		chooseLevelScl = chooseLevelBt.transform.localScale;
		homeScl = homeBt.transform.localScale;
		playScl = playBt.transform.localScale;

		buttonClick = GetComponent<AudioSource> ();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// On this screen Escape returns to the menu instead of quitting.
			Application.LoadLevel (Settings.MENU);
		}
		//Mouse Down
		else if (Input.GetMouseButtonDown(0)) {
			Vector3 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[ ] hits = Physics2D.RaycastAll (worldPoint, Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if(hit.collider != null) {
					GameObject obj = hit.collider.gameObject;
					selectedObj = obj;
					obj.transform.localScale = obj.transform.localScale*1.1f;
					break;
				}
			}			
		}
		//Mouse Up
		else if (Input.GetMouseButtonUp(0)) {
			playBt.transform.localScale = playScl;
			chooseLevelBt.transform.localScale = chooseLevelScl;
			homeBt.transform.localScale = homeScl;

			Vector3 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[ ] hits = Physics2D.RaycastAll (worldPoint, Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if(hit.collider.gameObject == homeBt && selectedObj == homeBt) {
						onHomeClick();
					} else if(hit.collider.gameObject == chooseLevelBt && selectedObj == chooseLevelBt) {
						onChooseLevelClick();
					} else if(hit.collider.gameObject == playBt && selectedObj == playBt) {
						onPlayClick();
					}
				}
			}
		}
	}
	
	void onHomeClick() {
		Settings.playSound (buttonClick);
		Application.LoadLevel (Settings.MENU);
	}
	
	void onChooseLevelClick() {
		Settings.playSound(buttonClick);
		Application.LoadLevel (Settings.CHOOSE);
	}

	void onPlayClick() {
		Settings.playSound (buttonClick);
		// Params is refreshed before loading so the game scene starts from the current level's
		// values with its state flags cleared.
		Params.updateLevel();
		Application.LoadLevel (Settings.GAME);
	}
}
