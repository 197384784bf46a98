/*
 * Top bar: a setter shows or hides its home button, and tapping that button loads HomeScreen.
 */
using UnityEngine;

public class TopNavUi : MonoBehaviour {

	public GameObject homeButton;

	public bool HomeButtonOn {
		set { NGUITools.SetActive(homeButton, value); }
	}

	public void HomeClicked() {
		LevelLoader.LoadLevel("HomeScreen");
	}
}
