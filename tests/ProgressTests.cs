/*
 * Boots with a small three-level, two-pack data set and checks how scores turn into stars, level
 * unlocks and pack states, and that these survive Restart. Pack state changes are driven through
 * UpdateGroupStatus, after stars, invite codes and premium are set directly on the singletons.
 * Pack states are also saved and read back by group id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Status = FPGroupData.FPGroupStatus;

public class ProgressTests : GameTest {
	// Two packs: Level01-Level02, then Level03 behind 4 stars and 2 invites.
	const string levels = @"{
		levelOrders: ['Level01', 'Level02', 'Level03'],
		levelDataDict: {
			Level01: { star1Score: 10, star2Score: 20, star3Score: 30 },
			Level02: { star1Score: 10, star2Score: 20, star3Score: 30 },
			Level03: { star1Score: 10, star2Score: 20, star3Score: 30 } },
		groupDatas: [
			{ groupId: 0, name: 'A', indexStart: 0, indexEnd: 1, status: 'Unlocked' },
			{ groupId: 1, name: 'B', indexStart: 2, indexEnd: 2, numberOfStarsRequired: 4, numberOfInviteRequired: 2, status: 'Locked_Stars_Invite' } ] }";

	static FPLevelData Level(string name) {
		return FPSceneManager.GetLevelDataByName(name);
	}

	[Fact]
	public void ScoreGivesStarsUnlocksNextAndIsReadBackAfterRestart() {
		Host.Boot(levels);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_NotPlayed, Level("Level01").status);
		Assert.Equal(FPLevelData.FPStageStatus.Locked, Level("Level02").status);

		// Completing Level01 with 25 is expected to give it two stars and to unlock Level02, both
		// read back after Restart.
		FPProgressManager.SetLevelCompletedWithScore("Level01", 25);

		Restart();
		Host.Boot(levels);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_Completed, Level("Level01").status);
		Assert.Equal(2, Level("Level01").StarsAcquired());
		Assert.Equal(25, Level("Level01").highScore);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_NotPlayed, Level("Level02").status);
		Assert.Equal(2, FPProgressManager.GetTotalStarsEarned());
	}

	[Fact]
	public void StarsFollowTheBestScoreAndTotalsArePerPack() {
		Host.Boot(levels);
		// A score of 5 is under the first star's 10, so Level02 is only Played, and Level03 stays
		// locked in pack B.
		FPProgressManager.SetLevelCompletedWithScore("Level02", 5);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_Played, Level("Level02").status);
		Assert.Equal(FPLevelData.FPStageStatus.Locked, Level("Level03").status);

		FPProgressManager.SetLevelCompletedWithScore("Level01", 30);
		FPProgressManager.SetLevelCompletedWithScore("Level02", 12);
		// Lower later scores keep the best (30 for Level01), and a 0 does not undo Level02's
		// completion. The stars are 3 + 1 = 4, all in pack A, which can earn 2 × 3 = 6.
		FPProgressManager.SetLevelCompletedWithScore("Level01", 11);
		FPProgressManager.SetLevelCompletedWithScore("Level02", 0);

		Assert.Equal(30, Level("Level01").highScore);
		Assert.Equal(3, Level("Level01").StarsAcquired());
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_Completed, Level("Level02").status);
		Assert.Equal(4, FPProgressManager.GetTotalStarsEarned());
		Assert.Equal(4, FPProgressManager.GetStarsEarnedForGroup(0));
		Assert.Equal(0, FPProgressManager.GetStarsEarnedForGroup(1));
		Assert.Equal(6, FPSceneManager.GetGroupDataForId(0).StarsTotalCanEarn());
	}

	/// <summary>
	/// The rows say: enough stars and invites lead to the unlock animation; premium stands in for
	/// invites but never for stars; a stars-only lock needs only stars; an invite-only lock needs
	/// only invites; and the animating state is left as it is.
	/// </summary>
	[Theory]
	[InlineData(Status.Locked_Stars_Invite, true, true, false, Status.Unlocked_Invite_Animate)]
	[InlineData(Status.Locked_Stars_Invite, true, false, false, Status.Locked_Invite)]
	[InlineData(Status.Locked_Stars_Invite, false, true, false, Status.Locked_Stars)]
	[InlineData(Status.Locked_Stars_Invite, false, false, false, Status.Locked_Stars_Invite)]
	[InlineData(Status.Locked_Stars_Invite, true, false, true, Status.Unlocked)]
	[InlineData(Status.Locked_Stars_Invite, false, true, true, Status.Locked_Stars)]
	[InlineData(Status.Locked_Stars, true, false, false, Status.Unlocked_Invite_Animate)]
	[InlineData(Status.Locked_Stars, false, true, false, Status.Locked_Stars)]
	[InlineData(Status.Locked_Stars, true, false, true, Status.Unlocked)]
	[InlineData(Status.Locked_Stars, false, false, true, Status.Locked_Stars)]
	[InlineData(Status.Locked_Invite, false, true, false, Status.Unlocked_Invite_Animate)]
	[InlineData(Status.Locked_Invite, false, false, false, Status.Locked_Invite)]
	[InlineData(Status.Locked_Invite, false, true, true, Status.Unlocked)]
	[InlineData(Status.Unlocked_Invite_Animate, false, false, false, Status.Unlocked_Invite_Animate)]
	public void PackStateMovesAsItsRulesSay(Status from, bool enoughStars, bool enoughInvites, bool premium, Status expected) {
		Host.Boot(levels);
		FPGroupData pack = FPSceneManager.GetGroupDataForId(1);
		pack.status = from;
		// Pack B needs 4 stars and 2 invites, so these values sit on each side of the limit.
		FPProgressManager.singleton.totalStars = enoughStars ? 4 : 3;
		FPInviteData.singleton.invitedCodes = new List<string>(enoughInvites ? new[] { "aaaaaaa", "bbbbbbb" } : new[] { "aaaaaaa" });
		FPProgressManager.singleton.isPremiumUser = premium;

		FPProgressManager.UpdateGroupStatus();

		Assert.Equal(expected, pack.status);
		// An invite-locked pack opens its first level whatever else happens.
		bool opened = from == Status.Locked_Invite;
		Assert.Equal(opened, Level("Level03").status == FPLevelData.FPStageStatus.Unlocked_NotPlayed);
	}

	[Fact]
	public void PackStatesAreSavedByGroupIdAndTheUnlockAnimationEndsUnlocked() {
		Host.Boot(levels);
		FPGroupData pack = FPSceneManager.GetGroupDataForId(1);
		pack.status = Status.Locked_Invite;
		// The state is saved, and after Restart it is read back by group id; a Locked_Invite pack
		// also opens Level03.
		pack.Save();

		Restart();
		Host.Boot(levels);
		pack = FPSceneManager.GetGroupDataForId(1);
		Assert.Equal(Status.Locked_Invite, pack.status);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_NotPlayed, Level("Level03").status);

		pack.status = Status.Unlocked_Invite_Animate;
		// Completing the unlock animation is expected to store the pack as Unlocked.
		pack.SetUnlockAnimateCompleted();
		Restart();
		Host.Boot(levels);
		Assert.Equal(Status.Unlocked, FPSceneManager.GetGroupDataForId(1).status);
	}
}
