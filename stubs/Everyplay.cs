// Stand-in for the Everyplay replay recording plug-in: a plain stand-in of the recording service.
// SharedInstance is never null, and each call says what it would do.
using System;
using UnityEngine;

public class Everyplay {
	public static Everyplay SharedInstance { get; } = new Everyplay();

	public event Action RecordingStarted;
	public event Action RecordingStopped;
	public event Action<string> ThumbnailReadyAtFilePath;

	public void SetThumbnailWidth(int width) {
		Debug.Log("Replay: thumbnails " + width + " wide");
	}

	public bool IsRecordingSupported() {
		return true;
	}

	public void StartRecording() {
		Debug.Log("Replay: recording");
		if (RecordingStarted != null) RecordingStarted();
	}

	public void StopRecording() {
		Debug.Log("Replay: recording stopped");
		if (RecordingStopped != null) RecordingStopped();
	}

	public void TakeThumbnail() {
		Debug.Log("Replay: thumbnail taken");
	}

	public void PlayLastRecording() {
		Debug.Log("Replay: playing the last recording");
	}

	public void ShowSharingModal() {
		Debug.Log("Replay: sharing the last recording");
	}

	public void SetMetadata(string key, object value) {
		Debug.Log("Replay: " + key + " = " + value);
	}

	public void ShowWithPath(string path) {
		Debug.Log("Replay: opening " + path);
	}
}

public class EveryplayThumbnailPool : MonoBehaviour {
}
