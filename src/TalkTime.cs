using UnityEngine;

/// <summary>
/// The screen's talk time: TurnOn opens its panel.
/// </summary>
public class TalkTime : MonoBehaviour {

	public TalkTimeUI uiInstance;

	public static TalkTime TurnOn() {
		TalkTime talkTime = FindObjectOfType(typeof(TalkTime)) as TalkTime;
		NGUITools.SetActive(talkTime.uiInstance.gameObject, true);
		return talkTime;
	}
}
