/*
 * Plays the lose screen. ShowGameOverLose stops the recording at once, then starts named tween
 * groups with delays rising from 0 to 1 second, from the overlay to the button. Start must first
 * have found FPEverplayManager on the object tagged Menu.
 */
using UnityEngine;

public class FPGameOverLose : MonoBehaviour {
	private FPEverplayManager everplayManager;

	// Use this for initialization
	void Start () {
		everplayManager = GameObject.FindGameObjectWithTag("Menu").GetComponent<FPEverplayManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowGameOverLose()
	{
		everplayManager.StopRecording();

		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOverLoseOverlay", 0));
		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOverLoseLogo", 0.3f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOverLoseText", 0.3f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOverLoseBtnBg", 0.7f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOverLoseButton", 1f));
	}
}
