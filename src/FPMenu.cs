/*
 * Drives the in-level menu. A serialized on/off switch shows or hides its child objects, Awake
 * writes the pack-level title into labels, and public handlers restart, advance, pause, resume or
 * leave the level. Win, lose and pause buttons are enabled through their colliders. Scene changes
 * count toward a full-screen ad through a static counter that survives level loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FullInspector;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
public class FPMenu : BaseBehavior {

	/// <summary>
	/// Serialized through the JSON opt-in; setting it activates or deactivates every direct child.
	/// </summary>
	[JsonProperty]
	public bool IsTurnedOn {
		get { return _isTurnedOn; }
		set {
			_isTurnedOn = value;
			SetChildrenActive (_isTurnedOn);    
		}
	}

	FPPauseGame pauseGameScript;

	public List<tk2dTextMesh> textLevels = new List<tk2dTextMesh> ();
	int levelIndex = -1;

	public List<BoxCollider> pauseButtons = new List<BoxCollider> ();
	public List<BoxCollider> WinButtons = new List<BoxCollider> ();
	public List<BoxCollider> LoseButtons = new List<BoxCollider> ();

	FPLevelData levelData;
	FPGroupData groupData;
	FPLevelManager levelManager;

	private bool _isTurnedOn;
	private const int adShowAtCount = 7;
	private static int adTriggerCount = 0;

	FPEverplayManager everplayManager;

	void SetChildrenActive(bool isActive) {
		foreach (Transform child in transform) {
			if (child == transform) {
				continue;
			}
			child.gameObject.SetActive (isActive);
		}
	}

	/// <summary>
	/// In play mode the menu is switched on before the title is written, since SetLevelText returns
	/// early while the menu is off.
	/// </summary>
	void Awake() {
		base.Awake ();
		if (Application.isPlaying) {
			SetChildrenActive (true);
			IsTurnedOn = true;
		}
		SetLevelText ();
	}

	// Use this for initialization
	void Start () {
		pauseGameScript = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPPauseGame>();
		levelManager = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>();
		var menu = GameObject.FindGameObjectWithTag ("Menu");
		if (menu != null) {
			everplayManager = menu.GetComponent<FPEverplayManager> ();
		}
		var loadedLevelName = Application.loadedLevelName;
		// levelData and groupData are resolved only when FPLevelManager is present;
		// IsLevelLastInPack and GoNextLevel rely on them.
		if (levelManager != null) {
			levelIndex = FPSceneManager.GetLevelIndex (loadedLevelName);
			levelData = FPSceneManager.GetLevelDataByName (loadedLevelName);
			groupData = FPSceneManager.GetGroupDataForId(levelData.group);
		}
	}

	void SetLevelText(){
		if (!IsTurnedOn) {
			return;
		}
		if (textLevels.Count == 0) {
			return;
		}

		var loadedLevelName = Application.loadedLevelName;
		FPLevelData levelData = FPSceneManager.GetLevelDataByName (loadedLevelName);
		if (levelData == null) {
			return;
		}
		FPGroupData groupData = FPSceneManager.GetGroupDataForId (levelData.group);
		
		int levelIdx = FPSceneManager.GetLevelIndex (loadedLevelName);
		// Example: level index 12 in a group with indexStart 10 and groupId 1 gives the title 2-3;
		// groupId 4 gives S-3.
		var levelNumber = (levelIdx + 1) - groupData.indexStart;
		var packNumber = groupData.groupId + 1;
		var strPackNumber = string.Empty + packNumber;
		if (packNumber == 5) {
			strPackNumber = "S";
		}
		var levelTitle = string.Empty + strPackNumber + "-" + levelNumber;
		Debug.Log ("LevelTitle: " + levelTitle);

		for (var i = 0; i < textLevels.Count; i++) {
			textLevels [i].text = levelTitle;
		}
		Everyplay.SharedInstance.SetMetadata ("level_name", levelTitle);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void RestartLevel() {
		Time.timeScale = 1.0f;
		everplayManager.StopRecording ();
		// A restart counts toward the ad but does not reset the counter.
		ShowAdIfNeeded(false);
		Application.LoadLevel (Application.loadedLevel);

		SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
	}

	public void GoNextLevel() {
		Time.timeScale = 1.0f;

		// Example: leaving the last level of group 2 opens pack select with parameter Pack3; this
		// path does not count toward the ad.
		if (IsLevelLastInPack()) {
			int currentGroup = levelData.group;
			string nextLevelGroup = "Pack" + (currentGroup + 1);			
			SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
			FPSceneManager.TransitionToLevelWithParam ("Main_Packs_Select", nextLevelGroup);
		}
		else {			
			ShowAdIfNeeded(false);
			SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
			FPSceneManager.LoadNextLevel();
		}
	}

	public void PauseLevel() {
		// Pausing is ignored once FPLevelManager reports that play has ended.
		if (levelManager.isGameEnded) {
			return;
		}

		for (int i = 0; i < pauseButtons.Count; i++) {
			pauseButtons [i].enabled = true;
		}
		pauseGameScript.PauseGame ();

		SingletonMonoBehaviour<FPProgressManager>.singleton.ShowAdBannerBtm();
	}

	public void ResumeLevel() {
		SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
		pauseGameScript.ResumeGame ();
		for (int i = 0; i < pauseButtons.Count; i++) {
			pauseButtons [i].enabled = false;
		}
	}

	public void EnableWinButtons() {
		for (int i = 0; i < WinButtons.Count; i++) {
			WinButtons [i].enabled = true;
		}
	}

	public void EnableLoseButtons() {
		for (int i = 0; i < LoseButtons.Count; i++) {
			LoseButtons [i].enabled = true;
		}
	}

	public void ExitLevel() {
		Time.timeScale = 1.0f;
		SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
		ShowAdIfNeeded (true);
		FPSceneManager.TransitionToLevel ("Main");
		everplayManager.StopRecording ();
	}
	
	public void ShowEverplay() {
		StartCoroutine (ShowEverplayDelay ());
	}

	/// <summary>
	/// Opens the Everyplay feed after a 0.2 s wait.
	/// </summary>
	IEnumerator ShowEverplayDelay(){
		yield return new WaitForSeconds (0.2f);
		Everyplay.SharedInstance.ShowWithPath ("/feed/game");
	}

	public void ResumeGameAnimationCompleted() {
		pauseGameScript.ResumeGameAnimationCompleted ();
	}

	/// <summary>
	/// False when the level index or level data was not found; true when the index equals the
	/// group's indexEnd.
	/// </summary>
	bool IsLevelLastInPack() {
		bool result = false;
		if (levelIndex < 0) {
			return result;
		}

		if (levelData == null) {
			return result;
		}

		if(groupData == null) {
			Debug.LogError("GroupData NotFound: " + levelData.group);
		}

		if (levelIndex == groupData.indexEnd) {
			result = true;
		}
			
		return result;
	}

	/// <summary>
	/// Every non-reset call adds one, and the seventh shows a full-screen ad and zeroes the count;
	/// e.g. after six restarts, the next restart or advance shows it. ExitLevel passes true to
	/// clear the count without an ad.
	/// </summary>
	void ShowAdIfNeeded(bool reset) {
		if (reset) {
			adTriggerCount = 0;
			return;
		}
		adTriggerCount++;
		if (adTriggerCount >= adShowAtCount) {
			adTriggerCount = 0;
			FPProgressManager.DisplayFullAd();
			return;
		}
	}
}
