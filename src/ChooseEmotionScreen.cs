/*
 * Lets the user pick an avatar emotion: the loaded avatar's emotion fills the label, and each pick
 * updates the label, applies and saves the emotion, advances the emotion tutorial and reveals the
 * OK button leading home.
 */
using UnityEngine;
using EldeRex.Avatar;

public class ChooseEmotionScreen : MonoBehaviour {
	
	public AvatarDresser avatar;
	
	public UILabel emotionLabel;
	
	public GameObject okButton;

	// Use this for initialization
	void Start () {
		avatar.OnAvatarLoaded += AvatarLoaded;
		okButton.SetActive(false);
	}
	
	void AvatarLoaded()
	{
		emotionLabel.text = avatar.emotion;	
	}
	
	public void EmotionSelected(string emotion)
	{
		// Three labels use different animation names, e.g. "very sad" plays "really sad"; any
		// other label is used unchanged.
		string anim = emotion;
		if(emotion == "pretty happy")
			anim = "quite happy";
		if(emotion == "pretty sad")
			anim = "quite sad";
		if(emotion == "very sad")
			anim = "really sad";
		
		Tutorial.GetTutorialFromId("emotionTutorial").ShowNextMessage();
		
		emotionLabel.text = emotion;
		avatar.SetEmotion(anim);
		avatar.SaveAvatar();
		okButton.SetActive(true);
		
	}
	
	public void AllDone()
	{
		LevelLoader.LoadLevel("HomeScreen");	
	}
	
}
