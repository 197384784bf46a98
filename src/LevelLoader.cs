/*
 * Forwards screen loads by name to Application.LoadLevel.
 */
using UnityEngine;

public static class LevelLoader {

	public static void LoadLevel(string levelName) {
		Application.LoadLevel(levelName);
	}
}
