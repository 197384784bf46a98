/*
 * Runs avatar editing: once the dresser is ready it loads the user's avatar, then fills the height
 * bar and name field from it. Finishing with a non-empty name renames the user, marks the avatar
 * made, saves user and avatar and moves on to home or emotion choice.
 */
using UnityEngine;
using EldeRex.Avatar;

public class EditAvatarScreen : MonoBehaviour {
	
	public AvatarDresser avatar;
	
	public UIScrollBar heightBar;
	
	public UIInput nameInput;
	
	void Start () {
		avatar.OnAvatarReady += AvatarReady;
		avatar.OnAvatarLoaded += AvatarLoaded;
		if(!User.ShownIntroTutorial)
		{
			Tutorial.GetTutorialFromId("avatarTutorial").ShowTutorial();
		}
		
	}

	
	void AvatarReady()
	{
		Debug.Log ("avatar ready");
		avatar.LoadUserAvatar();	
	}
	void AvatarLoaded()
	{
		Debug.Log ("avavtar loaded");
		// The bar is the inverse of the scale percentage, e.g. 0.3 gives 0.7.
		heightBar.value = 1 - avatar.XScalePercentage;
		
		nameInput.value = User.UserId;
		nameInput.defaultText = User.UserId;
	}
	
	public void DoneBuildingAvatar()
	{
		// An empty name would make the data folder itself the profile's folder.
		if(nameInput.value == string.Empty)
			return;
		
		avatar.avatarName = nameInput.value;
		User.UpdateUserID(nameInput.value);
		User.MadeAvatar = true;
		User.Save();
		
		avatar.SaveAvatar();
		
		if(User.ShownHome)
			LevelLoader.LoadLevel("HomeScreen");
		else
			LevelLoader.LoadLevel("EditEmotion");
	}
	
}
