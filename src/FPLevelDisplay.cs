/*
 * Shows one level's entry on the level-select screen: looks up its data by index, unlocks it on
 * Start when flagged, then waits for the progress manager to be ready before showing the lock
 * sprite or the title and three star slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPLevelDisplay:MonoBehaviour
{
	public int levelIndex;
	public bool shouldUnlock = false;
	public bool isReady = false;
	public Transform textLevelTitle;
	public List<Transform> starsEmpty = new List<Transform> ();
	public List<Transform> starsFilled = new List<Transform> ();
	public Transform spriteLock;
	private FPLevelData levelData;
	public FPScreenSelectLevel screenScript;


	void Start ()
	{
		levelData = FPSceneManager.GetLevelDataByIndex (levelIndex);
		if (shouldUnlock && levelData.status == FPLevelData.FPStageStatus.Locked) {
			levelData.Unlock ();
			// Clearing isReady makes sure the display is drawn after the unlock, not before it.
			isReady = false;
		}
	}

	void Update ()
	{
		// Draws only once, on the first frame the progress manager reports ready.
		if (!isReady && FPProgressManager.singleton.isReady) {
			UpdateDisplay ();
			isReady = true;
		}
	}

	void UpdateDisplay ()
	{
		if (levelData.status == FPLevelData.FPStageStatus.Locked) {
			UpdateDisplayLocked ();
		} else {
			UpdateDisplayUnlocked ();
		}
	}

	void UpdateDisplayLocked ()
	{
		spriteLock.gameObject.SetActive (true);
	}

	void UpdateDisplayUnlocked ()
	{
		//display title
		textLevelTitle.gameObject.SetActive (true);
		DisplayStarsEarned ();
	}

	/// <summary>
	/// Each of the three slots shows either its filled or its empty star: 2 stars gives filled
	/// slots 0 and 1 and an empty slot 2. Both lists need three entries.
	/// </summary>
	void DisplayStarsEarned ()
	{
		int numberOfStarEarned = levelData.StarsAcquired ();
		if (numberOfStarEarned >= 1) {
			starsFilled [0].gameObject.SetActive (true);
		} else {
			starsEmpty [0].gameObject.SetActive (true);
		}

		if (numberOfStarEarned >= 2) {
			starsFilled [1].gameObject.SetActive (true);
		} else {
			starsEmpty [1].gameObject.SetActive (true);
		}

		if (numberOfStarEarned >= 3) {
			starsFilled [2].gameObject.SetActive (true);
		} else {
			starsEmpty [2].gameObject.SetActive (true);
		}
	}
}
