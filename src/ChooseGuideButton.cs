/*
 * Switches the guide between the two values of User.AvatarChoice: 0 shows Dan's sprite and any
 * other value Katy's, and each switch saves the choice and plays that guide's clip.
 */
using UnityEngine;

public class ChooseGuideButton : MonoBehaviour {
	
	public Sprite danSprite;
	public Sprite katySprite;
	
	public UI2DSprite spr;
	
	public AudioClip danClip;
	public AudioClip katyClip;
	
	// Use this for initialization
	void Start () {
		if(User.AvatarChoice == 0)
			spr.sprite2D = danSprite;
		else
			spr.sprite2D = katySprite;
		
		spr.MakePixelPerfect();
		
	}
	
	public void ToggleGuide()
	{
		if(User.AvatarChoice == 0)
			User.AvatarChoice = 1;
		else
			User.AvatarChoice = 0;
		User.Save();
		
		// Stopping effects first keeps the previous guide's clip from playing under the new one.
		SoundManager.StopSFX();
		
		if(User.AvatarChoice == 0)
		{
			spr.sprite2D = danSprite;
			SoundManager.PlayCappedSFX(danClip,"guide");
		}
		else
		{
			spr.sprite2D = katySprite;
			SoundManager.PlayCappedSFX(katyClip,"guide");
		}
		
		spr.MakePixelPerfect();
	}
}
