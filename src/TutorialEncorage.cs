/*
 * Shows praise messages in turn. Start registers the object as Instance, and each ShowEncoragement
 * shows the next message and restarts a 3-second hide.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a message of praise for a few seconds.
/// </summary>
public class TutorialEncorage : MonoBehaviour {

	public static TutorialEncorage Instance;

	public GameObject panel;
	public UILabel messageLabel;
	public List<string> messages;

	private int nextMessage;

	void Start() {
		Instance = this;
	}

	public void ShowEncoragement() {
		messageLabel.text = messages[nextMessage];
		// Wraps around: with two messages the index goes 0, then 1, then 0 again.
		nextMessage = (nextMessage + 1) % messages.Count;
		NGUITools.SetActive(panel, true);
		CancelInvoke("Hide");
		Invoke("Hide", 3.0f);
	}

	void Hide() {
		NGUITools.SetActive(panel, false);
	}
}
