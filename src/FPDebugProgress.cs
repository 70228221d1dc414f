/*
 * Editor-only debug hook: setting _updateLevelComplete records levelName as completed with score
 * once, then the flag clears itself; outside the editor the object deactivates.
 */
using UnityEngine;
using FullInspector;

public class FPDebugProgress : BaseBehavior
{
	public bool _updateLevelComplete = false;
	public string levelName = "Level01";
	public int score = 0;
	public int inviteCount = 0;

	void Start()
	{
		if(!Application.isEditor)
		{
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	
		if(_updateLevelComplete)
		{
			UpdateLevel();
			_updateLevelComplete = false;
		}
	}

	void UpdateLevel()
	{
		FPProgressManager.SetLevelCompletedWithScore(levelName, score);
	}
}
