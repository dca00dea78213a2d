/*
 * The intro screen's text. LoadFirstLevel (called by Conveyor_hack_button) starts level 1 the way
 * the level panel does: through levelLoader, which selects the level and opens the loading screen.
 */
using UnityEngine;

public class Intro_text : MonoBehaviour {

	public void LoadFirstLevel() {
		levelLoader loader = GetComponent<levelLoader>();
		if (loader == null) {
			loader = gameObject.AddComponent<levelLoader>();
		}
		loader.LoadLevelNumber(1);
	}
}
