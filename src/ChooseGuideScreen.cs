/*
 * Records the chosen guide (0 for male, 1 for female), saves it, makes that guide wave and
 * advances the tutorial; when the tutorial dialog closes, users who already made an avatar go home
 * and others go on to build one.
 */
using UnityEngine;

public class ChooseGuideScreen : MonoBehaviour {
	
	public SkeletonAnimation maleGuide;
	public SkeletonAnimation femaleGuide;
	
	public Tutorial tutorial;
	
	void Start()
	{
		// The home button is offered only to users who already made an avatar.
		if(User.MadeAvatar)
		{
			TopNavUi menu = FindObjectOfType(typeof(TopNavUi)) as TopNavUi;
			menu.HomeButtonOn = true;
		}
		
		
			
		
	}
	
	public void ChooseMale()
	{
		User.AvatarChoice = 0;
		User.Save();
		
		maleGuide.AnimationName = "Wave";
		
		tutorial.ShowNextMessage();
		
	
		
	}
	
	public void ChooseFemale()
	{
		User.AvatarChoice = 1;
		User.Save();
		
		femaleGuide.AnimationName = "Wave";
		
		tutorial.ShowNextMessage();
		
		
	}
	
	void TutorialDialogClosed()
	{
		if(User.MadeAvatar)
			LevelLoader.LoadLevel("HomeScreen");
		else
			LevelLoader.LoadLevel("EditAvatar");
	}
}
