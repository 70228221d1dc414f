using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>Invite codes against the server stand-in; another device's part is played through the same Parse calls.</summary>
public class InviteTests : GameTest {
	/// <summary>
	/// Every shared text checked below must end with this.
	/// </summary>
	const string link = "http://invite.example/game";

	/// <summary>
	/// Fills both invite scenes with the same four cards in order: tracker, my code, enter code and
	/// reward, so card indexes run 0 to 3. The reward's nine fill sprites start transparent, and
	/// only the enter-code page marks its card as the first invite. Any other scene gets nothing.
	/// </summary>
	static void InvitePage(string name) {
		if (name != "MainInvitepage" && name != "MainEnterInviteeCode") return;
		FPCardsDisplayTouchControl cards = Make<FPCardsDisplayTouchControl>("Cards");
		FPCardDisplayInviteReward reward = Card<FPCardDisplayInviteReward>();
		for (int i = 0; i < 9; i++) {
			reward.spriteFilled.Add(Make<tk2dSprite>("Fill" + i));
			reward.spriteFilled[i].color = new Color(1f, 1f, 1f, 0f);
		}
		cards.displayCards.Add(Card<FPCardDisplayInviteTracker>());
		cards.displayCards.Add(Card<FPCardDisplayMyInviteCode>());
		cards.displayCards.Add(Card<FPCardDisplayEnterInviteCode>());
		cards.displayCards.Add(reward);
		Object.FindObjectOfType<FPCardDisplayEnterInviteCode>().isFirstInvite = name == "MainEnterInviteeCode";
		Make<FPCardsDisplayShowTutorial>("ShowTutorial");
	}

	/// <summary>
	/// Returns the first server record with that code, blocking on the query's task.
	/// </summary>
	static ParseObject OnServer(string code) {
		return ParseObject.GetQuery("InviteData").WhereEqualTo("invitecode", code).FirstAsync().Result;
	}

	/// <summary>Another device: its own record, and its player entering codes.</summary>
	static void Friend(string code, params string[] entered) {
		// Makes the friend's own record in the device's shape. Then, for each code the friend
		// entered, it adds the friend's code to that player's invited list. AddUniqueToList keeps
		// the list free of repeats, so entering one code twice counts once.
		ParseObject friend = new ParseObject("InviteData");
		friend["invitecode"] = code;
		friend["uniqueid"] = "device-" + code;
		friend["invitedcodes"] = new List<string>();
		friend["inviteecode"] = null;
		friend.SaveAsync().Wait();
		foreach (string other in entered) {
			ParseObject invited = OnServer(other);
			invited.AddUniqueToList("invitedcodes", code);
			invited.SaveAsync().Wait();
		}
	}

	static T Shown<T>() where T : Object {
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void ANewDeviceGetsASevenCharacterCodeKeptOnTheServerAndLocallyThatARestartReadsAndRefreshes() {
		Boot();
		// One second online is enough to find no code on the server, make one, and store it in ES2
		// and on the server with this device's id.
		Engine.Run(1f);
		string code = FPInviteData.GetInviteCode();
		Assert.Matches("^[0-9a-z]{7}$", code);
		Assert.Contains("Fetch invite code NOT FOUND", Said);
		Assert.DoesNotContain("Update lates from cloud", Said);
		Assert.Equal(code, ES2.Load<string>("invitecode"));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, OnServer(code).Get<string>("uniqueid"));
		Friend("friend1", code);

		// The next run starts offline. It reads the saved code at once but cannot see the friend's
		// entry, so the count is 0.
		Restart();
		Application.internetReachability = NetworkReachability.NotReachable;
		Boot();
		Assert.Equal(code, FPInviteData.GetInviteCode());
		Assert.Equal(0, FPInviteData.GetInvitedCount());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		FPInviteData.SubmitInviteeResult result = FPInviteData.SubmitInviteeResult.None;
		FPInviteData.singleton.onSubmitInviteeCodeDone += r => result = r;
		FPInviteData.singleton.inviteCodeToSubmit = "friend1";
		// Submitting just after the network returns still reports a connection failure and leaves
		// the friend's record as it was. Within 6 s the game refreshes by itself and counts the
		// friend.
		FPInviteData.TrySubmitInviteeCode();
		Engine.Run(0.2f);
		Assert.Equal(FPInviteData.SubmitInviteeResult.ConnectionFail, result);
		Assert.Empty(OnServer("friend1").Get<IList<object>>("invitedcodes"));
		Engine.Run(6f);
		Assert.Equal(1, FPInviteData.GetInvitedCount());
		Assert.Equal(code, FPInviteData.GetInviteCode());
	}

	[Fact]
	public void WithoutANetworkTheCodeIsRetriedAndGivenUpThenTheCardReloadsAndSharesIt() {
		Application.internetReachability = NetworkReachability.NotReachable;
		Boot();
		Load("MainInvitepage", InvitePage);
		Engine.Run(1f);
		Assert.True(FPInviteData.singleton.cannotConnect);
		Assert.Contains("Fetch invite code Fail - retring...", Said);
		FPCardDisplayMyInviteCode card = Shown<FPCardDisplayMyInviteCode>();
		Assert.Equal("-", card.textInviteCode.text);
		Assert.Equal("Check your connection and reload.", card.description.text);
		Assert.True(card.btnReload.gameObject.activeSelf && !card.btnInvite.gameObject.activeSelf);
		// Marks the console's length so the next check reads only what was said after the game
		// gave up.
		int gaveUp = Said.Length;
		// Setting the flag while the network is still unreachable makes the refresh run and fail
		// again within 0.1 s.
		FPInviteData.singleton.hasInternet = true;
		Engine.Run(0.1f);
		Assert.Contains("Update lates from cloud FAIl - retring", Said.Substring(gaveUp));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		card.Reload();
		Engine.Run(1f);
		string code = FPInviteData.GetInviteCode();
		Assert.Equal(7, code.Length);
		Assert.Equal(code, card.textInviteCode.text);
		Assert.True(card.btnInvite.gameObject.activeSelf && !card.btnReload.gameObject.activeSelf);
		card.ShareInviteCode();
		Assert.Contains("shareText(\"Play the game with me! Enter my invite code " + code + ": " + link + "\"", Said);
	}

	[Fact]
	public void EachSubmissionResultReachesTheCardAndAFriendsCodeLinksTheTwoPlayersOnTheServer() {
		Boot();
		Engine.Run(1f);
		string mine = FPInviteData.GetInviteCode();
		Friend("friend1");
		FPInviteData.TryFetchInviteCode();
		Load("MainEnterInviteeCode", InvitePage);
		FPCardDisplayEnterInviteCode card = Shown<FPCardDisplayEnterInviteCode>();
		// Empty and own codes fail as submissions, an unknown code is not found, and the friend's
		// code fails offline. Every failure leaves the not-done group showing.
		string[] codes = { "", mine, "nobody1", "friend1" };
		string[] messages = { "Submission failed. Please try again.", "Submission failed. Please try again.", "Code not found.", "Connection failed." };
		for (int i = 0; i < codes.Length; i++) {
			if (i == 3) Application.internetReachability = NetworkReachability.NotReachable;
			card.textInput.Text = codes[i];
			card.SubmitInviteCode();
			Assert.Equal("Submitting...", card.textSubMessage.text);
			Engine.Run(0.2f);
			Assert.Equal(messages[i], card.textSubMessage.text);
			Assert.True(card.groupNotDone.gameObject.activeSelf && !card.groupDone.gameObject.activeSelf);
		}

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The input still holds friend1 from the loop's last pass, so this submits it again, now
		// online. The link is written on both sides: this device's record names its inviter, and
		// the friend's invited list holds this code.
		card.SubmitInviteCode();
		Engine.Run(0.2f);
		Assert.True(card.groupDone.gameObject.activeSelf);
		Assert.Equal("friend1", card.textInviteeCode.text);
		Assert.Equal("friend1", ES2.Load<string>("inviteecode"));
		Assert.Equal("friend1", OnServer(mine).Get<string>("inviteecode"));
		Assert.Equal(new object[] { mine }, OnServer("friend1").Get<IList<object>>("invitedcodes"));
		Assert.True(FPInviteData.HasInviteeCode());
		Engine.Run(3f);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void TheInvitedCountOpensRewardLocksAndCountsTowardPacks() {
		Boot();
		Engine.Run(1f);
		string mine = FPInviteData.GetInviteCode();
		Load("MainInvitepage", InvitePage);
		Engine.Frame();
		FPCardDisplayInviteReward reward = Shown<FPCardDisplayInviteReward>();
		Assert.Equal("0", Shown<FPCardDisplayInviteTracker>().textInviteCount.text);
		Assert.True(reward.objLock1.activeSelf && !reward.objLockOpen1.activeSelf);

		// friend1 enters this code twice but counts once, so three friends give 3. The first lock
		// opens, the second stays shut, three fill sprites show and pack group 4 is unlocked by
		// invite.
		Friend("friend1", mine, mine);
		Friend("friend2", mine);
		Friend("friend3", mine);
		FPInviteData.TryFetchInviteCode();
		Engine.Run(0.5f);
		Assert.Equal("3", Shown<FPCardDisplayInviteTracker>().textInviteCount.text);
		Assert.True(!reward.objLock1.activeSelf && reward.objLockOpen1.activeSelf);
		Assert.True(reward.objLock2.activeSelf && !reward.objLockOpen2.activeSelf);
		Assert.Equal(new[] { 1f, 1f, 1f, 0f }, reward.spriteFilled.Take(4).Select(s => s.color.a));
		Assert.Equal(FPGroupData.FPGroupStatus.Unlocked_Invite_Animate, FPSceneManager.GetGroupDataForId(4).status);

		for (int i = 4; i <= 9; i++) Friend("friend" + i, mine);
		FPInviteData.TryFetchInviteCode();
		Engine.Run(0.5f);
		Assert.True(!reward.objLock3.activeSelf && reward.objLockOpen3.activeSelf);
	}

	[Fact]
	public void TenFriendsFillAllNineSpritesAndOpenEveryLockWithoutError() {
		Boot();
		Engine.Run(1f);
		string mine = FPInviteData.GetInviteCode();
		Load("MainInvitepage", InvitePage);
		// Ten friends are one more than there are fill sprites. The count still shows 10, all nine
		// sprites fill and nothing is logged as an error.
		for (int i = 1; i <= 10; i++) Friend("friend" + i, mine);
		FPInviteData.TryFetchInviteCode();
		Engine.Run(0.5f);
		FPCardDisplayInviteReward reward = Shown<FPCardDisplayInviteReward>();
		Assert.Equal("10", Shown<FPCardDisplayInviteTracker>().textInviteCount.text);
		Assert.All(reward.spriteFilled, s => Assert.Equal(1f, s.color.a));
		Assert.True(reward.objLockOpen1.activeSelf && reward.objLockOpen2.activeSelf && reward.objLockOpen3.activeSelf);
		Assert.DoesNotContain("Error", Said);
	}

	[Fact]
	public void TheInvitePageSwipesOneCardJumpsToItsParameterAndShowsTheTutorial() {
		Boot();
		Engine.loader = InvitePage;
		FPSceneManager.TransitionToLevelWithParam("MainInvitepage", "Card2");
		Engine.Run(2f);
		FPCardsDisplayTouchControl cards = Shown<FPCardsDisplayTouchControl>();
		Assert.Equal(2, cards.currentCardIndex);
		// Each Swipe(-300) drags the finger left to 600 pixels from the centre over five frames.
		// The first swipe moves to card 3, the last card, and the second cannot move past it.
		Swipe(-300f);
		Swipe(-300f);
		Assert.Equal(3, cards.currentCardIndex);
		Engine.Run(1f);
		Assert.Equal(-24f, cards.transform.localPosition.x, 3);

		Shown<FPCardsDisplayShowTutorial>().ShowTutorial();
		Engine.Run(1f);
		Assert.Equal("LevelTutorialStart", Application.loadedLevelName);
	}

	/// <summary>
	/// Each row gives readiness, premium, invited friends, hours since the last prompt, session
	/// count and whether a prompt is expected. Here premium, three invited friends or not being
	/// ready give no prompt, and session 7 gives none while sessions 5 and 20 do.
	/// </summary>
	[Theory]
	[InlineData(true, true, 0, 30, 5, false)]
	[InlineData(true, false, 3, 30, 5, false)]
	[InlineData(true, false, 2, 25, 1, true)]
	[InlineData(true, false, 0, 1, 5, true)]
	[InlineData(true, false, 0, 1, 20, true)]
	[InlineData(true, false, 0, 1, 7, false)]
	[InlineData(false, false, 0, 30, 5, false)]
	public void TheSharePromptComesOnceARunByItsRules(bool ready, bool premium, int invited, int hoursSincePrompt, int session, bool expected) {
		Boot();
		FPProgressManager progress = FPProgressManager.singleton;
		progress.isReady = ready;
		progress.isPremiumUser = premium;
		progress.sessionCount = session;
		// Set the given hours back in Unix seconds: 25 hours is 90000 s before now.
		progress.lastPromptTime = FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now) - hoursSincePrompt * 3600;
		FPInviteData.singleton.invitedCodes = Enumerable.Range(0, invited).Select(i => "friend" + i).ToList();

		Assert.Equal(expected, FPProgressManager.ShouldPromptShareInvite());
		// Whatever the first answer, a second call in the same run gives no prompt.
		Assert.False(FPProgressManager.ShouldPromptShareInvite());
	}

	[Fact]
	public void OnTheFifthSessionTheMainMenuPromptsWithTheCodeAndOkSharesIt() {
		Boot();
		Engine.Run(1f);
		// The saved count of 4, the first-start check and the finished tutorial set up the next
		// run as the one whose main menu prompts.
		FPProgressManager.singleton.sessionCount = 4;
		FPProgressManager.Save();
		FPProgressManager.IsFirstStart();
		FPProgressManager.SetTutorialDone();
		Restart();
		Boot();
		Engine.Run(1f);
		string code = FPInviteData.GetInviteCode();
		Load("Main", MenuScenes);
		Engine.Run(1.2f);
		Assert.Contains("showDialog(\"Would you like to share your invite code " + code + " with friends?\", [Later, PromptInviteCancel, Scripts], [Yes, PromptInviteOK, Scripts], [])", Said);
		Assert.InRange(FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now) - ES2.Load<double>("lastPromptTime"), 0, 5);

		// Answering Yes on the Scripts object shares the same text as the card's share button.
		GameObject.Find("Scripts").SendMessage("PromptInviteOK", string.Empty);
		Assert.Contains("shareText(\"Play the game with me! Enter my invite code " + code + ": " + link + "\"", Said);
	}
}
