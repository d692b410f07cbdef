/*
 * Styles one level-selection button: it writes the level number and either greys it out and turns
 * off its collider, or colours it as the current level.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour {

	private static Color DISABLE_COLOR = new Color(145/255f, 145/255f, 145/255f);
	private static Color CURRENT_COLOR = new Color(0/255f, 182/255f, 122/255f);
	public GameObject text;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setText(int num) {
		text.GetComponent<TextMesh>().text = num + "";
	}

	public void setDisable() {
		GetComponent<SpriteRenderer>().color = DISABLE_COLOR;
		text.GetComponent<TextMesh>().color = DISABLE_COLOR;
		// With the collider off, raycasts in the level-selection screen never hit this button, so
		// it cannot be chosen.
		collider2D.enabled = false;
	}

	public void setCurrentLevel() {
		// Only the colours change; the button stays clickable.
		GetComponent<SpriteRenderer>().color = CURRENT_COLOR;
		text.GetComponent<TextMesh>().color = CURRENT_COLOR;
	}
}
