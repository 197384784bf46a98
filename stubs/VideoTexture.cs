// Stand-in for the video plug-in's VideoTexture: plays nothing; its playback ends on its first
// frame, and it tells its GameObject so.
using UnityEngine;

public class VideoTexture : MonoBehaviour {
	void Update() {
		enabled = false;
		gameObject.SendMessage("VideoPlaybackEnded");
	}
}
