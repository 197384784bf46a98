using UnityEngine;

/// <summary>
/// The talk time panel: its done button raises OnDone, then the panel closes.
/// </summary>
public class TalkTimeUI : MonoBehaviour {

	public UILabel buttonLabel;

	public delegate void Done();
	public event Done OnDone;

	public void SetButton(string text) {
		buttonLabel.text = text;
	}

	public void DoneClicked() {
		if (OnDone != null)
			OnDone();
		NGUITools.SetActive(gameObject, false);
	}
}
