/*
 * Builds a paged grid of level buttons under the board object, seven to a row and seventy to a
 * page, greys out locked levels and marks the current one, then slides the board sideways between
 * pages. Input works in two steps: a press enlarges the first object hit and records it as
 * selectedObj, and a release restores every saved scale and acts only if the release lands on that
 * same object. Choosing a level saves it in Settings and returns to the menu.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ChooseLevelController : MonoBehaviour {
	
	private static float MAX_X = 38f;
	private static float MAX_Y = 84f;
	private static float PAGE_SPACE = 123f;

	public GameObject levelBtPrefab;
	public GameObject board;
	public GameObject nextBt;
	public GameObject previewBt;
	public GameObject homeBt;

	private Vector3 homeScl;
	private Vector3 nextScl;
	private Vector3 previewScl;
	private GameObject selectedObj;
	private int currentPage;
	private int maxPage;
	private GameObject[] buttons;
	private Vector3[] buttonScls;
	private AudioSource buttonClick;

	
	// Use this for initialization
	void Start () {
		// Starts at one page; each further block of seventy buttons adds one.
		maxPage = 1;
		float offsetX = 76f;
		// The same step, 76/6 ≈ 12.67, is used both between rows and between columns.
		float offsetY = offsetX/6;
		float yAcc = MAX_Y;
		float xAcc = 0f;

		buttons = new GameObject[Settings.TOTAL_LEVEL];
		for(int i = 0; i < Settings.TOTAL_LEVEL; i++) {
			// Every seventh button starts a new, lower row, so button 8 (i = 7) sits one step
			// below button 1.
			if(i > 0 && i%7 == 0) {
				yAcc = yAcc - offsetY;
			}

			// At i = 70 the row step above has already been applied, so this block must come after
			// it to reset y to the top of the new page, shifted right by PAGE_SPACE.
			if(i > 0 && i%70 == 0) {
				xAcc += PAGE_SPACE;
				yAcc = MAX_Y;
				maxPage++;
			}

			// Column from i%7: for i = 9, posX = 2·12.67 − 38 ≈ −12.67 on the first page.
			float posX = (i%7)*offsetY - MAX_X + xAcc;
			buttons[i] = (GameObject) Instantiate(levelBtPrefab, new Vector3(posX, yAcc, 0f), levelBtPrefab.transform.rotation);
			buttons[i].transform.parent = board.transform;
			LevelButtonController levelButtonController = buttons[i].GetComponent<LevelButtonController>();
			levelButtonController.setText(i+1);

		}

		// Buttons whose number is above passLevel are disabled, so passLevel is the highest level
		// that can be picked.
		for(int i = Settings.passLevel; i < Settings.TOTAL_LEVEL; i++) {
			LevelButtonController levelButtonController = buttons[i].GetComponent<LevelButtonController>();
			levelButtonController.setDisable();
		}

		// Assumes Settings.currentLevel is between 1 and TOTAL_LEVEL; otherwise the index is out
		// of range.
		LevelButtonController currentLevelButtonController = buttons[Settings.currentLevel-1].GetComponent<LevelButtonController>();
		currentLevelButtonController.setCurrentLevel();


		// Scales are captured after setup so a release can undo the press enlargement exactly.
		buttonScls = new Vector3[buttons.Length];
		for(int i = 0; i < buttons.Length; i++) {
			buttonScls[i] = buttons[i].transform.localScale;
		}

		// Opens on the page holding the current level: level 75 gives (74)/70 = 1, so the board
		// starts at x = −123.
		currentPage = (Settings.currentLevel-1)/70;
		board.transform.localPosition = new Vector3(-currentPage*PAGE_SPACE, 0f, 0f);
		homeScl = homeBt.transform.localScale;
		nextScl = nextBt.transform.localScale;
		previewScl = previewBt.transform.localScale;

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
					// Only the first hit collider is enlarged and selected, because of the break.
					go.transform.localScale = go.transform.localScale*1.15f;
					break;
				}
			}
		} else if(Input.GetMouseButtonUp (0)){
			// All scales are restored on release, whatever was pressed, so no button stays
			// enlarged.
			nextBt.transform.localScale = nextScl;
			previewBt.transform.localScale = previewScl;
			homeBt.transform.localScale = homeScl;
			for(int i = 0; i < buttons.Length; i++) {
				buttons[i].transform.localScale =  buttonScls[i];
			}

			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll (mousePos, Vector2.zero);
			foreach(RaycastHit2D rh in hits){
				if(rh.collider != null){
					// Acting only when press and release hit the same object lets a drag off a
					// button cancel it.
					if(rh.collider.gameObject == homeBt && selectedObj == homeBt) {
						onHomeClick();
					} else if(rh.collider.gameObject == nextBt && selectedObj == nextBt) {
						onNextClick();
					} else if(rh.collider.gameObject == previewBt && selectedObj == previewBt) {
						onPreviewClick();
					} else {
						// Any other hit is passed on, and onButtonClick ignores it unless it is a
						// level button that was also the pressed one.
						onButtonClick(rh.collider.gameObject);
					}
				}
			}
		} 
	}

	private void onHomeClick() {
	    Settings.playSound(buttonClick);
		Application.LoadLevel(Settings.MENU);
	}

	private void onNextClick() {
	    Settings.playSound(buttonClick);
		currentPage++;
		// Clamped so the last page is maxPage − 1 and the board never slides past it.
		if(currentPage > maxPage-1)
			currentPage = maxPage-1;
		Vector3 target = new Vector3(-currentPage*PAGE_SPACE, 0f, 0f);
		// The slide starts from wherever the board is now and lasts 0.2 seconds.
		StartCoroutine(MoveObject(board, board.transform.localPosition, target, 0.2f));
	}

	private void onPreviewClick() {
	    Settings.playSound(buttonClick);
		currentPage--;
		if(currentPage < 0)
			currentPage = 0;
		Vector3 target = new Vector3(-currentPage*PAGE_SPACE, 0f, 0f);
		StartCoroutine(MoveObject(board, board.transform.localPosition, target, 0.2f));
	}

	private void onButtonClick(GameObject go) {
		for(int i = 0; i < buttons.Length; i++) {
			// Disabled buttons have their collider off, so they never reach this check.
			if(go == buttons[i] && selectedObj == buttons[i]) {
			    Settings.playSound(buttonClick);
				Settings.currentLevel = i+1;
				Settings.saveCurrentLevel();
				Application.LoadLevel(Settings.MENU);
				return;
			}
		}
	}

	/// <summary>
	/// Moves by the fraction of overTime elapsed each frame, then snaps to target once time is up.
	/// </summary>
	private IEnumerator MoveObject (GameObject go, Vector3 source, Vector3 target, float overTime) {
		float startTime = Time.time;
		while(Time.time < startTime + overTime)
		{
			go.transform.localPosition = Vector3.Lerp(source, target, (Time.time - startTime)/overTime);
			yield return null;
		}
		go.transform.localPosition = target;
	}

}
