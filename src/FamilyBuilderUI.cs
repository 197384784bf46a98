/*
 * Drives the family member builder panel. It slides the panel in and out with tweens and prepares
 * either a blank avatar or a stored one in the shared avatar builder. It saves the typed name with
 * the avatar and cycles the avatar's emotion through a list of sprites. When editing, the name and
 * emotion controls are filled only after the avatar reports that it has loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using SunAndMoon.Avatar;


public class FamilyBuilderUI : MonoBehaviour {
	public AvatarBuilderUI avatarBuilder;
	public Transform avatarBuilderPositioner;
	public UIPlayTween bgTween;
	public UIPlayTween positionTween;
	public BoxCollider2D colliderMask;
	public List<Sprite> emotionSprites;
	public UI2DSprite emotionButton;
	public UILabel emotionLabel;
	public Camera avatarBuilderAvatarCam;

	public void Start() {
        avatarBuilderPositioner.localPosition = new Vector3(0, 1600, 0);
		bgTween.Play(false);
		colliderMask.enabled = false;
	}
	
	public void Park() {
		positionTween.Play(false);
		bgTween.Play(false);
		colliderMask.enabled = false;
	}
	
	public void Show() {
		// Resetting on play and forcing Forward make the position tween start from its beginning
		// on each Show, whatever direction Park last played it in.
		positionTween.resetOnPlay = true;
		positionTween.playDirection = AnimationOrTween.Direction.Forward;
		positionTween.Play(true);
		bgTween.Play(true);
		colliderMask.enabled = true;
	}
	
	public string AddNewFamilyMember() {
		Show();
        avatarBuilder.nameInput.value = "enter new name";
		avatarBuilder.LoadBaseAvatar();
        emotionLabel.text = avatarBuilder.avatar.emotion;
        emotionButton.sprite2D = FindIcon(avatarBuilder.avatar.emotion);
		// The returned save file name is what the family circle later uses to create the saved
		// member on screen.
		return avatarBuilder.avatar.AvatarSaveFileName;
	}
	
	public void EditFamilyMember(string fileName) {
        Debug.Log("edit " + fileName);
		Show();
		// Subscribing before LoadAvatar means a load that raises OnAvatarLoaded straight away is
		// still caught. The handler unsubscribes itself, so repeated edits don't stack handlers.
		avatarBuilder.avatar.OnAvatarLoaded += HandleOnAvatarLoaded;
        avatarBuilder.avatar.LoadAvatar(fileName);
	}
	
	public void Save() {
		avatarBuilder.avatar.avatarName = avatarBuilder.nameInput.value;
		avatarBuilder.avatar.SaveAvatar();

	}

    public void ChangeEmotion() {
        int index = 0;
        int emotionInt = 0;

        foreach (Sprite sprite in emotionSprites) {
            if (sprite == emotionButton.sprite2D) {
                emotionInt = index;
                break;
            }
            index++;
        }
        // Steps to the sprite after the current one and wraps round: with four sprites, index 3
        // becomes 4, which equals Count, so it goes to 0. If the button shows no listed sprite,
        // emotionInt stays 0 and the next one is index 1.
        emotionInt++;

        if (emotionInt == emotionSprites.Count) {
            emotionInt = 0;
        }

        avatarBuilder.avatar.SetEmotion(emotionSprites[emotionInt].name);
        emotionLabel.text = avatarBuilder.avatar.emotion;
        emotionButton.sprite2D = emotionSprites[emotionInt];
        emotionButton.MakePixelPerfect();
    }
	
	void HandleOnAvatarLoaded ()
	{
		avatarBuilder.avatar.OnAvatarLoaded -= HandleOnAvatarLoaded;
		avatarBuilder.nameInput.value = avatarBuilder.avatar.avatarName;
        Debug.Log(avatarBuilder.avatar.emotion);
        emotionButton.sprite2D = FindIcon(avatarBuilder.avatar.emotion);
        emotionLabel.text = avatarBuilder.avatar.emotion;
	}

    /// <summary>
    /// Returns null, after logging a warning, when no emotion sprite has that name, and callers put
    /// that null on the button.
    /// </summary>
    private Sprite FindIcon(string itemName) {
        Debug.Log(itemName);
        Sprite spr = emotionSprites.Find(x => x.name == itemName);
        if (spr == null) {
            Debug.LogWarning("~SPRITE NOT FOUND " + itemName);
        }
        return spr;
    }
}
