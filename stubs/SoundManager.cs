// Stand-in for the sound manager plug-in: a plain stand-in of the audio device. A clip is named after
// its group, and playing says which clip, volume and pitch.
using UnityEngine;

public static class SoundManager {
	public static AudioClip LoadFromGroup(string group) {
		return new AudioClip { name = group };
	}

	public static void PlaySFX(AudioClip clip, float volume = 1f, float pitch = 1f) {
		Debug.Log("Sound: " + (clip == null ? "no clip" : clip.name) + " at volume " + volume + ", pitch " + pitch);
	}
}
