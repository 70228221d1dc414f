/*
 * Singleton that owns all level and group data and handles scene changes. Start names each level
 * and assigns its group, loads saved level and group state, optionally wipes saved keys in the
 * editor, and makes sure Level01 is open. The static helpers look up levels by name or by index in
 * levelOrders. Transitions fade a white overlay in while the next scene loads in the background,
 * hold activation until the fade time has passed, then fade out and activate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;

using Newtonsoft.Json;

using UnityEngine;

[JsonObject(MemberSerialization.OptIn)]
public class FPSceneManager : SingletonMonoBehaviour<FPSceneManager>
{
	public enum FPLevelGroup
	{
		Group1,
		Group2,
		Group3,
		Group4,
		Group5,
		Group6
	}

	public tk2dTiledSprite whiteOverlay;
	public bool deleteSaveData; //for Debugging: Enable to delete all save fails
	public List<string> levelOrders; //for saving the loaded levels
	public Dictionary<string, FPLevelData> levelDataDict; //for saving the levels

	public List<FPGroupData> groupDatas;

	public bool isReady;

	public Dictionary<string,string> levelParams = new Dictionary<string, string>();

	private float duration = 0.5f;
	
	#region SYSTEM

	private void Start()
	{
		// Loading runs before deletion, so values already read into memory stay for this session
		// and only the stored keys are removed.
		LoadExistingData();

		if (Application.isEditor && deleteSaveData)
		{	
			DeleteExistingData();
		}

		unlockFirstLevel();
	}

	private void unlockFirstLevel ()
	{
		// The dictionary indexer throws if no "Level01" entry exists.
		FPLevelData firstLevelData = GetLevelDataByName("Level01");
		if(firstLevelData.status == FPLevelData.FPStageStatus.Locked)
		{
			firstLevelData.status= FPLevelData.FPStageStatus.Unlocked_NotPlayed;
			firstLevelData.Save();
		}
	}

	#endregion
	
	#region LOADING

	private void LoadExistingData()
	{
		// Levels must get their names before Load, because their ES2 keys are built from the name.
		// The group value is the list position i, not groupId.
		for (int i = 0; i < groupDatas.Count; i++) 
		{
			int start = groupDatas[i].indexStart;
			int end = groupDatas[i].indexEnd;
			for(int loop = start; loop <= end ; loop++)
			{
				string key = levelOrders[loop];
				//update levelData group
				FPLevelData levelData = levelDataDict[key];
				if (levelData != null)
				{
					levelData.group = i;
					levelData.name = key;
				}
			}
		}
		for (int i = 0; i < levelOrders.Count; i++)
		{
			FPLevelData levelData = levelDataDict[levelOrders[i]];
			if (levelData != null)
			{
				levelData.Load();
			}
		}
		// Groups load after levels. Group Load can unlock and save a group's first level, and
		// loading that level afterward would overwrite the change with older saved data.
		for (int i = 0; i < groupDatas.Count; i++)
		{
			groupDatas[i].Load();
			
		}
		isReady=true;
	}

	#endregion
	#region DELETING

	private void DeleteExistingData()
	{
		for (int i = 0; i < singleton.levelOrders.Count; i++)  
		{
			FPLevelData levelData = singleton.levelDataDict[levelOrders[i]];
			if (levelData != null)
			{
				levelData.DeleteSaveData();
			}
		}
		for (int i = 0; i < singleton.groupDatas.Count; i++) 
		{
			singleton.groupDatas[i].DeleteSaveData();
		}
	}

	public static void ResetData()
	{
		for (int i = 0; i < singleton.levelOrders.Count; i++) 
		{
			FPLevelData levelData = singleton.levelDataDict[singleton.levelOrders[i]];
			if (levelData != null)
			{
				levelData.Reset();
			}
		}
	}

	#endregion

	#region HELPER
	
	public static List<string> GetLevelOrders()
	{
		return singleton.levelOrders;
	}
	
	public static Dictionary<string, FPLevelData> GetLevelDataDict()
	{
		return singleton.levelDataDict;
	}
	
	public static List<FPGroupData> GetGroupDatas()
	{
		return singleton.groupDatas;
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for an unknown name. Unlike this, GetGroupDataForId returns null
	/// when nothing matches.
	/// </summary>
	public static FPLevelData GetLevelDataByName(string name)
	{
		return singleton.levelDataDict[name];
	}
	
	public static FPLevelData GetLevelDataByIndex(int index)
	{

		string levelName = singleton.levelOrders[index];
		return singleton.levelDataDict[levelName];
	}
	
	public static void LoadNextLevel()
	{
		string currentLevelName = Application.loadedLevelName;
		
		
		int currentLevelIndex = -1;
		for (int i = 0; i < singleton.levelOrders.Count; i++)
		{
			string levelName = singleton.levelOrders[i];
			if (levelName.Equals(currentLevelName))
			{
				currentLevelIndex = i;
				break;
			}
		}
		
		if (currentLevelIndex != -1)
		{
			int nextLevel = currentLevelIndex + 1;
			if(nextLevel < singleton.levelOrders.Count)
			{
				TransitionToLevel(singleton.levelOrders[nextLevel]);
			}
		}
	}

	public static FPGroupData GetGroupDataForId(int groupId)
	{
		FPGroupData searchData = null;

		for (int i=0; i<singleton.groupDatas.Count; i++)
		{
			if (singleton.groupDatas[i].groupId == groupId) {
				searchData = singleton.groupDatas[i];
				break;
			}
		}

		return searchData;
	}
	
	public static string GetNextLevelName(string currentLevelName)
	{
		int levelIndex = -1;
		for (int i = 0; i < singleton.levelOrders.Count; i++) 
		{
			string levelName = singleton.levelOrders[i];
			if (levelName.Equals(currentLevelName))
			{
				levelIndex = i;
				break;
			}
		}
		
		if (levelIndex == -1)
		{
			return null;
		}
		// The index is clamped, so the last level returns its own name. An unknown name returns
		// null above.
		int nextLevel = levelIndex+1 < singleton.levelOrders.Count ? levelIndex+1 : singleton.levelOrders.Count - 1;
		return singleton.levelOrders[nextLevel];
	}
	
	public static int GetLevelIndex(string levelName)
	{
		int levelIndex = -1;
		for (int i = 0; i < singleton.levelOrders.Count; i++) 
		{
			string tempLevelName = singleton.levelOrders[i];
			if (tempLevelName.Equals(levelName))
			{
				levelIndex = i;
				break;
			}
		}
		
		return levelIndex;
	}
	
	#endregion
	
	#region TRANSITION
	
	
	public static void TransitionToLevel(string levelName)
	{
		// Only one parameter is kept at a time, and it is keyed by the destination level.
		// GetParamForLevel returns an empty string when there is none.
		singleton.levelParams.Clear();
		singleton.LevelTransition(levelName);
	}
	
	public static void TransitionToLevelWithParam(string levelName, string param)
	{
		singleton.levelParams.Clear();
		singleton.levelParams[levelName] = param;
		singleton.LevelTransition(levelName);
	}

	public void LevelTransition(string levelName)
	{
		StartCoroutine(StartLevelTransition(levelName));
	}
	
	private IEnumerator StartLevelTransition(string levelName)
	{
		Color color = whiteOverlay.color;
		color.a = 1;
		// Both fades and the timing use unscaled time, so transitions still run while
		// Time.timeScale is 0.
		HOTween.To(whiteOverlay, duration, new TweenParms().Prop("color", color).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		float startLoadTime = Time.realtimeSinceStartup;
		
		Debug.Log("StartLevelTransition1");
		AsyncOperation status = Application.LoadLevelAsync(levelName);
		status.allowSceneActivation = false;
		// While allowSceneActivation is false, Unity holds progress at 0.9 and isDone stays false,
		// so the loop has to break on progress.
		while (!status.isDone)
		{
			if (status.progress >= 0.9f)
			{
				break;
			}
			yield return null;
		}

		float endLoadTime = Time.realtimeSinceStartup;
		float delta = endLoadTime - startLoadTime;
		// Waits out whatever is left of the fade. For example, a load that took 0.2s with duration
		// 0.5 waits another 0.3s before fading out.
		float deltaDuration = duration - delta;
		if (deltaDuration > 0) {
			yield return new WaitForSeconds(deltaDuration);
		}

		color.a = 0;
		HOTween.To(whiteOverlay, duration, new TweenParms().Prop("color", color).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		// The fade-out tween starts just before activation, so it plays over the newly loaded
		// scene, and the overlay object must survive the scene change for that to be seen.
		status.allowSceneActivation = true;
	}

	public static string GetParamForLevel(string name)
	{
		string param = string.Empty;
		Dictionary<string,string> dict = singleton.levelParams;
		if (dict.ContainsKey(name)) {
			param = dict[name];
		}
		return param;
	}
	#endregion

	public static void UpdateAllGroupStatus()
	{
		for (int i = 0; i < singleton.groupDatas.Count; i++)
		{
			singleton.groupDatas[i].UpdateStatus();
		}
	}
}
