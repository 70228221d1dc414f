/*
 * Holds one level's star thresholds, high score and progress status, and stores the high score and
 * status with ES2 under keys made from the level name. SetLevelCompleted turns a score into 0 to 3
 * stars, marks the level completed, and unlocks the next level in FPSceneManager's order.
 * StarsAcquired later works out the stars again from the saved high score.
 */
using Newtonsoft.Json;
using UnityEngine;

[JsonObject(MemberSerialization.OptIn)]
public class FPLevelData
{
	public enum FPStageStatus{
		Locked,
		Unlocked_NotPlayed,
		Unlocked_Played,
		Unlocked_Completed
	}

	[JsonProperty] public string name;
	[JsonProperty] public int star1Score;
	[JsonProperty] public int star2Score;
	[JsonProperty] public int star3Score;

	[JsonProperty] public int highScore;
	[JsonProperty] public int group;

	[JsonProperty] public FPStageStatus status;

	public void Save()
	{
		if (name == null) return;
		ES2.Save(highScore, name + "highscore");
		ES2.Save((int)status, name + "status");
	}

	public void Load()
	{
		// Only the highscore key is checked, and it stands for both keys, since Save always writes
		// the two together.
		if (!ES2.Exists(name + "highscore")) return;
		highScore = ES2.Load<int>(name + "highscore");
		status = (FPStageStatus) ES2.Load<int>(name + "status");
	}

	public void DeleteSaveData()
	{
		if (!ES2.Exists(name + "highscore")) return;
		ES2.Delete(name + "highscore");
		ES2.Delete(name + "status");
	}

	public void Reset()
	{
		highScore = 0;
		status = FPStageStatus.Locked;

		Save();
	}

	public void Unlock()
	{
		if (status == FPStageStatus.Locked)
		{
			status = FPStageStatus.Unlocked_NotPlayed;
			Save();
		}
	}

	public int SetLevelCompleted(int score)
	{
		// Thresholds are checked from the highest down. For example, with thresholds 100/200/300 a
		// score of 250 gives 2 stars, and 99 gives 0.
		int numberOfStars = 0;
		if(score >= star3Score)
		{
			numberOfStars = 3;
		}
		else if(score >= star2Score)
		{
			numberOfStars = 2;
		}
		else if(score >= star1Score)
		{
			numberOfStars = 1;
		}
		if (numberOfStars > 0)
		{
			status = FPStageStatus.Unlocked_Completed;
			// unlock the next one
			string nextLevelName = FPSceneManager.GetNextLevelName(name);
			FPLevelData nextLevelData = FPSceneManager.GetLevelDataByName(nextLevelName);
			nextLevelData.Unlock();
		} 
		else if(status != FPStageStatus.Unlocked_Completed)
		{
			status = FPStageStatus.Unlocked_Played;
		}

		if(score > highScore)
		{
			highScore = score;
		}

		Debug.Log("SetLevelCompleted : " + highScore);
		Save();

		return numberOfStars;
	}

	public int StarsAcquired()
	{
		// Stars count only for completed levels, and a high score from a played but failed level
		// gives 0.
		if(status != FPStageStatus.Unlocked_Completed)
		{
			return 0;
		}
		if(highScore >= star3Score)
		{
			return 3;
		}
		if(highScore >= star2Score)
		{
			return 2;
		}
		if(highScore >= star1Score)
		{
			return 1;
		}
		return 0;
	}

	private void Start()
	{
		Load();
	}
}
