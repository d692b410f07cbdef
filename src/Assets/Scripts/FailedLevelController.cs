/*
 * Shows the failed-level screen: it fills the labels from Settings, then uses the same
 * press-and-release scheme as the other menus. A press enlarges the first object hit and records
 * it, and a release restores the three button scales and acts only when the release lands on the
 * pressed button. Retry prepares Params and reloads the game scene, Choose Level opens level
 * selection, and Home or Escape returns to the menu.
 */
using UnityEngine;

public class FailedLevelController : MonoBehaviour {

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

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		playGameText.GetComponent<TextMesh>().text = "RETRY\nLEVEL";
		chooseLevelText.GetComponent<TextMesh>().text = "CHOOSE\nLEVEL";
		// passLevel is the highest level unlocked, shown next to the level just failed.
		passedLevelText.GetComponent<TextMesh>().text = "PASSED LEVEL " + Settings.passLevel;
		currentLevelText.GetComponent<TextMesh>().text = "LEVEL " + Settings.currentLevel;

		// Scales are saved before any press so a release can undo the 1.1× enlargement.
		chooseLevelScl = chooseLevelBt.transform.localScale;
		homeScl = homeBt.transform.localScale;
		playScl = playBt.transform.localScale;

		buttonClick = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(Settings.MENU);
			return;
		}
		if(Input.GetMouseButtonDown (0)){
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll (mousePos, Vector2.zero);
			foreach(RaycastHit2D rh in hits){
				if(rh.collider != null){
					GameObject go = rh.collider.gameObject;
					selectedObj = go;
					go.transform.localScale = go.transform.localScale*1.1f;
					break;
				}
			}
		} else if(Input.GetMouseButtonUp (0)){
			playBt.transform.localScale = playScl;
			chooseLevelBt.transform.localScale = chooseLevelScl;
			homeBt.transform.localScale = homeScl;

			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll (mousePos, Vector2.zero);
			foreach(RaycastHit2D rh in hits){
				if(rh.collider != null){
					// A button fires only when press and release both hit it; releasing elsewhere
					// just restores scales.
					if(rh.collider.gameObject == homeBt && selectedObj == homeBt) {
						onHomeClick();
					} else if(rh.collider.gameObject == chooseLevelBt && selectedObj == chooseLevelBt) {
						onChooseLevelClick();
					} else if(rh.collider.gameObject == playBt && selectedObj == playBt) {
						onPlayClick();
					}
				}
			}
		} 
	}
	
	private void onHomeClick() {
	    Settings.playSound(buttonClick);
		Application.LoadLevel(Settings.MENU);
	}

	private void onChooseLevelClick() {
	    Settings.playSound(buttonClick);
		Application.LoadLevel(Settings.CHOOSE);
	}

	private void onPlayClick() {
	    Settings.playSound(buttonClick);
		// Params.updateLevel runs before the game scene loads, so that scene starts from its
		// result.
		Params.updateLevel();
		Application.LoadLevel(Settings.GAME);
	}
}
