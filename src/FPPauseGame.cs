/*
 * Pauses by setting Time.timeScale to 0, disabling the pause button's collider and replaying all
 * HOTween tweens with id "EnterPause". ResumeGame only replays the "ExitPause" tweens; the time
 * scale and the collider are restored separately by ResumeGameAnimationCompleted.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class FPPauseGame : MonoBehaviour
{
	private List<IHOTweenComponent> tweensEnterPause;
	private List<IHOTweenComponent> tweensExitPause;
	private BoxCollider pauseBtnCollider;

	public FPPauseGame ()
	{

	}

	void Start() {
		// Sets the global HOTween default so tweens keep running while timeScale is 0.
		HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;
		
		pauseBtnCollider = GameObject.Find("BtnPause").GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PauseGame() {
		if (tweensEnterPause == null) {
			// Looked up on the first pause and cached, so tweens with this id created later are
			// not included.
			tweensEnterPause = HOTween.GetTweensById("EnterPause", true);
		}
		
		Time.timeScale = 0f;
		
		for (int i = 0; i < tweensEnterPause.Count; i++) {
			IHOTweenComponent t = tweensEnterPause[i];
			t.Restart();
			t.Play();
		}
		
		// Disabled so the pause button cannot fire again while already paused.
		pauseBtnCollider.enabled = false;
	}
	
	public void ResumeGame() {
		if (tweensExitPause == null) {
			tweensExitPause = HOTween.GetTweensById("ExitPause", true);
		}
		
		for (int i = 0; i < tweensExitPause.Count; i++) {
			IHOTweenComponent t = tweensExitPause[i];
			t.Restart();
			t.Play();
		}
	}
	
	public void ResumeGameAnimationCompleted() {
		Time.timeScale = 1f;
		pauseBtnCollider.enabled = true;
	}
}
