/*
 * When the intro video ends, destroys the video object, frees unused assets and opens user
 * selection.
 */
using UnityEngine;

public class IntroVideo : MonoBehaviour {
	
	public VideoTexture vt;
	
	public void VideoPlaybackEnded()
	{	
		Destroy(vt.gameObject);
		
		Resources.UnloadUnusedAssets();
		LevelLoader.LoadLevel("ChooseUser");
	}
}
