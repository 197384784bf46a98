using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A screen's tutorial: a dialog that shows its messages in order, then closes and tells
/// closeListener (with the TutorialDialogClosed message).
/// </summary>
public class Tutorial : MonoBehaviour {

	public string id;
	public List<string> messages;
	public GameObject dialog;
	public UILabel messageLabel;
	public GameObject closeListener;

	private int messageIndex = -1;
	private bool closed;

	public static Tutorial GetTutorialFromId(string id) {
		return FindObjectsOfType(typeof(Tutorial)).Cast<Tutorial>().FirstOrDefault(t => t.id == id);
	}

	public void ShowTutorial() {
		messageIndex = -1;
		ShowNextMessage();
	}

	public void ShowNextMessage() {
		if (closed)
			return;
		messageIndex++;
		if (messageIndex < messages.Count) {
			messageLabel.text = messages[messageIndex];
			NGUITools.SetActive(dialog, true);
		} else {
			closed = true;
			NGUITools.SetActive(dialog, false);
			if (closeListener != null)
				closeListener.SendMessage("TutorialDialogClosed");
		}
	}
}
