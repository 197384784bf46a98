using UnityEngine;

/// <summary>
/// Plays sound effects through one audio source that outlives scene loads.
/// </summary>
public static class SoundManager {

	private static AudioSource source;
	private static string playingCap;

	private static AudioSource Source {
		get {
			if (source == null) {
				GameObject go = new GameObject("SoundManager");
				Object.DontDestroyOnLoad(go);
				source = go.AddComponent<AudioSource>();
			}
			return source;
		}
	}

	public static void PlaySFX(AudioClip clip) {
		playingCap = null;
		Source.clip = clip;
		Source.Play();
	}

	/// <summary>
	/// Plays nothing while a clip under the same cap still plays.
	/// </summary>
	public static void PlayCappedSFX(AudioClip clip, string cap) {
		if (cap == playingCap && Source.isPlaying)
			return;
		PlaySFX(clip);
		playingCap = cap;
	}

	public static void StopSFX() {
		Source.Stop();
	}
}
