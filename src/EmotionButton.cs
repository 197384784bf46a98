/*
 * Plays the click sound in the chosen guide's voice: the male clip for choice 0, the female clip
 * otherwise.
 */
using UnityEngine;
using EldeRex.Avatar;


public class EmotionButton : MonoBehaviour {
	
	public string emotion;
	
	public AudioClip audioClipMale;
	public AudioClip audioClipFemale;
	

	public void OnClick()
	{
		
		if(User.AvatarChoice == 0)
			SoundManager.PlaySFX(audioClipMale);
		else
			SoundManager.PlaySFX(audioClipFemale);
	}
}
