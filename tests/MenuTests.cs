/*
 * Brings up the boot managers and drives the main menu through scene loads, reading side effects
 * such as ads, transitions and profile calls from the Said log. The first test checks that
 * managers added in either order reach the same ready state, and that the session count survives
 * Restart. The other tests check where Main sends a player before and after the tutorial, and how
 * many transitions each menu button starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Status = FPGroupData.FPGroupStatus;

/// <summary>The boot scene's managers and the main menu.</summary>
public class MenuTests : GameTest {

	/// <summary>
	/// Counts log lines that start with StartLevelTransition1, so a button that starts two
	/// transitions is caught.
	/// </summary>
	static int Transitions(string said) {
		return said.Split('\n').Count(l => l.StartsWith("StartLevelTransition1"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBootManagersComeUpInAnyOrderAndFillInProgressBeforeReady(bool reversed) {
		// The language is saved before boot; after ready and one frame, the localization language
		// is expected to be Japanese.
		ES2.Save("Japanese", "prefLang");
		GameObject boot = new GameObject("Boot");
		List<System.Action> adds = new List<System.Action> {
			() => boot.AddComponent<SingletonEnsure>(),
			() => boot.AddComponent<FPAppManager>(),
			() => Host.SceneData(boot.AddComponent<FPSceneManager>(), Host.LevelData),
			() => boot.AddComponent<FPProgressManager>(),
			() => boot.AddComponent<FPInviteData>(),
			() => boot.AddComponent<FPIAP>()
		};
		// Running the same adds backwards checks that no manager depends on another having been
		// added first.
		if (reversed) adds.Reverse();
		adds.ForEach(add => add());
		Host.RunUntilReady();

		Assert.Equal(50, Application.targetFrameRate);
		Assert.Equal(15, FPSceneManager.GetLevelOrders().Count);
		Assert.Equal("Level02", FPSceneManager.GetLevelDataByIndex(1).name);
		// Boot is expected to have written Level01status as 1 and sessionCount as 1.
		Assert.Equal(1, ES2.Load<int>("Level01status"));
		Assert.Equal(1, ES2.Load<int>("sessionCount"));
		Assert.Equal(0, FPProgressManager.GetTotalStarsEarned());
		Assert.Equal(Status.Locked_Invite, FPSceneManager.GetGroupDataForId(4).status);
		Assert.True(FPIAP.singleton.isReady);
		Engine.Frame();
		Assert.Equal("Japanese", I2.Loc.LocalizationManager.CurrentLanguage);

		// Quitting is expected to log the profile's star read. After Restart and Boot the session
		// count reads 2, so the first count was saved.
		Application.Quit();
		Assert.Contains("Profile: GetStarsEarned()", Said);
		Restart();
		Boot();
		Assert.Equal(2, FPProgressManager.singleton.sessionCount);
	}

	[Fact]
	public void TheMainMenuSendsNewPlayersToTheInviteCodeThenTheTutorialThenThroughLoadingToTheTitle() {
		Boot();
		// A new player's first Main load goes to the invite code scene and the second goes to the
		// tutorial start.
		Load("Main", MenuScenes);
		Engine.Frame();
		Assert.Equal("MainEnterInviteeCode", Application.loadedLevelName);
		Load("Main", MenuScenes);
		Engine.Frame();
		Assert.Equal("LevelTutorialStart", Application.loadedLevelName);

		FPProgressManager.SetTutorialDone();
		Restart();
		Boot();
		Load("Main", MenuScenes);
		Engine.Frame();
		Assert.Equal("MainLoading", Application.loadedLevelName);
		// After the tutorial, Main goes through MainLoading and comes back within 1.1 s; 0.6 s
		// later the title is fully opaque.
		Engine.Run(1.1f);
		Assert.Equal("Main", Application.loadedLevelName);
		Engine.Run(0.6f);
		Assert.Equal(1f, Find<tk2dSprite>("Title").color.a, 3);
		Assert.Contains("Ads: banner shown at Bottom", Said);
		Assert.Contains("ShouldPromptShareInvite 7: 2", Said);
	}

	[Fact]
	public void TheMainMenuButtonsOpenTheirPagesAndPlaySettingsAndRewardTakeOnePress() {
		Boot();
		// The first start is recorded and the tutorial marked done, so Main does not redirect as
		// it does in the test above.
		FPProgressManager.IsFirstStart();
		FPProgressManager.SetTutorialDone();
		string[] buttons = { "PlayButtonPressed", "SettingButtonPressed", "RewardButtonPressed", "AchievementButtonPressed", "HelpButtonPressed" };
		string[] pages = { "Main_Packs_Select", "MainPageSetting", "MainInvitepage", "MainInvitepage", "MainPageHelp" };
		for (int i = 0; i < buttons.Length; i++) {
			Load("Main", MenuScenes);
			Engine.Run(1.1f);
			int before = Transitions(Said);
			GameObject main = GameObject.Find("Scripts");
			// Each button is sent twice. Play, Settings and Reward are expected to start one
			// transition, and Achievement and Help two.
			main.SendMessage(buttons[i]);
			main.SendMessage(buttons[i]);
			// For Play, a Reward press right after it is expected to add no transition, and the
			// packs page still loads.
			if (i == 0) main.SendMessage("RewardButtonPressed");
			Engine.Run(1f);
			Assert.Equal(pages[i], Application.loadedLevelName);
			Assert.Equal(i < 3 ? 1 : 2, Transitions(Said) - before);
		}
		Load("Main", MenuScenes);
		Engine.Frame();
		// The replay dashboard request is seen only as its log line.
		GameObject.Find("Scripts").SendMessage("ShowEverplayDashboard");
		Assert.Contains("Replay: opening /feed/game", Said);
	}
}
