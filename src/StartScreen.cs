/*
 * Starts the game: on Android it plays the promo full screen, cancellable by any input, then loads
 * user selection; on other platforms it loads the video scene.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour {

	public TweenScale startButtonTween;

	public void StartGame()
	{
		Destroy(startButtonTween);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			Handheld.PlayFullScreenMovie("promo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
			LevelLoader.LoadLevel("ChooseUser");
		}
		else
		{
			LevelLoader.LoadLevel("Video");
		}
	}
}
