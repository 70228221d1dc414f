/*
 * Tracks the unlock state of one group of levels, a range of level indices in FPSceneManager's
 * order, and stores that state with ES2 under "groupStatus" plus the groupId. UpdateStatus reads
 * the total stars and invites from FPProgressManager, moves the status forward through the enum,
 * then saves. Load restores a saved status and unlocks the group's first level, unless the group
 * is still locked by stars.
 */
using Newtonsoft.Json;

using UnityEngine;
[JsonObject(MemberSerialization.OptIn)]
public class FPGroupData
{
	/// <summary>
	/// Groups move from a locked state to Unlocked_Invite_Animate, which stays as it is until
	/// SetUnlockAnimateCompleted sets Unlocked. Premium users skip the animate state.
	/// </summary>
	public enum FPGroupStatus {
		Locked_Stars_Invite,
		Locked_Stars,
		Locked_Invite,
		Unlocked_Invite_Animate,
		Unlocked
	}

	[JsonProperty] public int groupId;
	[JsonProperty] public string name;
	[JsonProperty] public int indexStart;
	[JsonProperty] public int indexEnd;
	[JsonProperty] public int numberOfInviteRequired;
	[JsonProperty] public int numberOfStarsRequired;
	public int starsEarned;

	[JsonProperty] //Do not save star number
	public FPGroupStatus status;

	public void UpdateStatus()
	{
		int numberOfStars = FPProgressManager.GetTotalStarsEarned();
		int numberOfInvites = FPProgressManager.GetTotalInvited();

		bool starsSufficient = numberOfStars >= numberOfStarsRequired;
		bool invitesSufficient = numberOfInvites >= numberOfInviteRequired;
		bool premiumUser = SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser;
		// Each case only moves the status forward: the two unlocked states are left alone. A
		// non-premium group in Locked_Stars_Invite with too few stars and too few invites keeps
		// its status.
		switch(status)
		{
		case FPGroupStatus.Locked_Stars_Invite:
			if(premiumUser)
			{
				if (starsSufficient) 
					status = FPGroupStatus.Unlocked;
				else 
					status = FPGroupStatus.Locked_Stars;
			}
			else if(starsSufficient && invitesSufficient)
			{
				status = FPGroupStatus.Unlocked_Invite_Animate;
			}
			else if(starsSufficient && !invitesSufficient)
			{
				status = FPGroupStatus.Locked_Invite;
			}
			else if(!starsSufficient && invitesSufficient)
			{
				status = FPGroupStatus.Locked_Stars;
			}
			break;
		case FPGroupStatus.Locked_Stars:
			{
				if(premiumUser)
				{
					if (starsSufficient) 
						status = FPGroupStatus.Unlocked;
					else 
						status = FPGroupStatus.Locked_Stars;
				}
				else if(starsSufficient)
				{
					status = FPGroupStatus.Unlocked_Invite_Animate;
				}
				else
				{
					status = FPGroupStatus.Locked_Stars;
				}
			}
			break;
		case FPGroupStatus.Locked_Invite:
			{
				//unlock the first level as part of the paylock
				UnlockFirstLevel();

				// The premium check below runs after this one and overrides it, so a premium user
				// ends at Unlocked and not at the animate state.
				if(invitesSufficient)
				{
					status = FPGroupStatus.Unlocked_Invite_Animate;
				}
				if(SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser)
				{
					status = FPGroupStatus.Unlocked;
				}
			}
			break;
		case FPGroupStatus.Unlocked_Invite_Animate:
			break;
		case FPGroupStatus.Unlocked:
			break;
		}
		Save();
	}

	public void SetUnlockAnimateCompleted()
	{
		status = FPGroupStatus.Unlocked;
		Save ();
	}
	private void UnlockFirstLevel ()
	{
		// In the Locked_Invite path this runs before the status changes, so the guard passes and
		// the group's first level is opened while the rest stay locked.
		if (status == FPGroupStatus.Locked_Stars_Invite || status == FPGroupStatus.Locked_Stars) return;
		FPLevelData levelData = FPSceneManager.GetLevelDataByIndex(indexStart);
		if(levelData != null)
		{
			levelData.Unlock();
		}
	}

	public int GetTotalStars()
	{
		return starsEarned;
	}

	public int StarsTotalCanEarn()
	{
		// Three stars per level over an inclusive range. For example, indexStart 5 and indexEnd 9
		// give 5 levels, which is 15 stars.
		return (indexEnd - indexStart + 1) * 3;
	}

	public void Save()
	{
		// A group with no name never writes its status, so its saved state stays at the last
		// stored value or absent.
		if (name == null) return;
		ES2.Save((int)status , "groupStatus" + groupId);
	}
	
	public void Load()
	{
		if (!ES2.Exists("groupStatus"+groupId)) return;
		status = (FPGroupStatus) ES2.Load<int>("groupStatus" + groupId);
		UnlockFirstLevel();
	}
	
	public void DeleteSaveData()
	{
		if (!ES2.Exists("groupStatus"+groupId)) return;
		ES2.Delete("groupStatus"+groupId);
	}
}
