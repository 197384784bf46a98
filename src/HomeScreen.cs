/*
 * Home menu scene. On start it marks the intro tutorial and the home screen as seen, saves the
 * user and unloads unused assets. Each button handler loads one scene by name, and AgeTrees
 * advances the wish tree grow times without leaving the scene.
 */
using UnityEngine;

public class HomeScreen : MonoBehaviour {
	void Start () {
		User.ShownIntroTutorial = true;
		User.ShownHome = true;
		User.Save();
        Resources.UnloadUnusedAssets();
	}

    public void AvatarClicked() {
        LevelLoader.LoadLevel("EditAvatar");
    }

    public void MoodClicked() {
        LevelLoader.LoadLevel("EditEmotion");
    }

    public void StoryClicked() {
        LevelLoader.LoadLevel("StoryBook");
    }

    public void FamilyCircleClicked() {
        LevelLoader.LoadLevel("FamilyCircle");
    }

    public void WorryBalloonsClicked() {
        LevelLoader.LoadLevel("WorryBalloons");
    }

    public void SadBearClicked() {
        LevelLoader.LoadLevel("SadBear");
    }

    public void AngryMonsterClicked() {
        LevelLoader.LoadLevel("MrCalmBuilder");
    }
    public void TwoHomesClicked() {
        LevelLoader.LoadLevel("ChooseMyHomesOrRoom");
    }

    public void WishTreesClicked() {
        LevelLoader.LoadLevel("WishTrees");
    }

    public void AgeTrees() {
        User.AdvanceWishTreeGrowTimes();
    }
}
