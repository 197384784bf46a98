/*
 * Passes the end-of-playback notice on to the scene's IntroVideo handler.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour {

	public IntroVideo sceneManager;
	
	public void VideoPlaybackEnded()
	{
		sceneManager.VideoPlaybackEnded();
	}
}
