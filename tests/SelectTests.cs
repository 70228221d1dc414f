/*
 * Builds the pack-select and level-select scenes in code. Screens makes either five pack cards
 * with every Transform part filled, or three level buttons with hidden stars, titles and locks;
 * both come with the Scripts object that receives the screen messages. Tests set pack states,
 * invites, premium and store readiness on the singletons. They then check which parts are active,
 * where the strip sits, which scene loads with which parameter, and which lines are logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Status = FPGroupData.FPGroupStatus;

/// <summary>The pack select and level select screens.</summary>
public class SelectTests : GameTest {
	static FPPacksDisplayTouchControl Strip { get { return Object.FindObjectOfType<FPPacksDisplayTouchControl>(); } }

	/// <summary>A pack card: its groups and buttons (bodies resting as kinematic), star texts, two invite fills and the overlay.</summary>
	static FPPackDisplay Pack(int id) {
		FPPackDisplay pack = Make<FPPackDisplay>("Pack" + id);
		pack.groupId = id;
		pack.isSecretPack = id == 4;
		// Reflection fills every public Transform field with a kinematic body named after the
		// field plus the id, so Shown can find a part such as groupUnlocked0 and a test can see
		// whether the card released it.
		foreach (FieldInfo part in typeof(FPPackDisplay).GetFields().Where(f => f.FieldType == typeof(Transform))) {
			Rigidbody2D body = Make<Rigidbody2D>(part.Name + id);
			body.isKinematic = true;
			part.SetValue(pack, body.transform);
		}
		pack.textStarsEarned = Make<tk2dTextMesh>("Earned" + id);
		pack.textStarsRequired = Make<tk2dTextMesh>("Required" + id);
		for (int i = 0; i < 2; i++) {
			pack.spriteFilled.Add(Make<tk2dSprite>("Fill" + id + i));
			// Fills start transparent, so a test can see which ones the card sets to 1.
			pack.spriteFilled[i].color = new Color(1f, 1f, 1f, 0f);
		}
		pack.whiteOverlay = Make<tk2dSprite>("Overlay" + id);
		return pack;
	}

	static void Screens(string name) {
		if (name == "Main_Packs_Select") {
			FPPacksDisplayTouchControl strip = Make<FPPacksDisplayTouchControl>("Packs");
			// The strip holds packs 0 to 4, matching the group ids the tests use.
			for (int i = 0; i < 5; i++) strip.displayPacks.Add(Pack(i));
			Make<FPGroupSelect>("Scripts", "Scripts").displayTouchControl = strip;
		} else if (name == "LevelSelectPack01") {
			FPScreenSelectLevel screen = Make<FPScreenSelectLevel>("Scripts", "Scripts");
			FPSelectLevelBallTimer balls = Make<FPSelectLevelBallTimer>("Balls");
			balls.spritesBody = new List<Rigidbody2D>();
			for (int i = 0; i < 3; i++) {
				FPLevelDisplay level = Make<FPLevelDisplay>("Level" + i);
				level.levelIndex = i;
				level.textLevelTitle = Off("Title" + i);
				level.spriteLock = Off("Lock" + i);
				for (int star = 0; star < 3; star++) {
					level.starsEmpty.Add(Off("Empty" + i + star));
					level.starsFilled.Add(Off("Filled" + i + star));
				}
				balls.spritesBody.Add(Make<Rigidbody2D>("Ball" + i));
				// Ball bodies start kinematic, and the screen is expected to release them one
				// after another.
				balls.spritesBody[i].isKinematic = true;
			}
		}
	}

	/// <summary>
	/// Level parts start inactive, so Shown reports only what the display turned on.
	/// </summary>
	static Transform Off(string name) {
		Transform t = Make<Transform>(name);
		t.gameObject.SetActive(false);
		return t;
	}

	static bool Shown(string name) {
		// GameObject.Find returns only active objects, so this reports whether a part is shown.
		return GameObject.Find(name) != null;
	}

	static void OpenPacks() {
		Boot();
		Engine.Run(1f);
		Load("Main_Packs_Select", Screens);
		Engine.Frame();
	}

	[Fact]
	public void EachPackShowsTheGroupForItsStateWithItsStarTextsAndInviteFills() {
		Boot();
		Engine.Run(1f);
		FPInviteData.singleton.invitedCodes = new List<string> { "aaaaaaa", "bbbbbbb", "ccccccc" };
		Status[] states = { Status.Unlocked, Status.Locked_Stars_Invite, Status.Locked_Invite, Status.Unlocked_Invite_Animate, Status.Locked_Stars };
		for (int i = 0; i < 5; i++) FPSceneManager.GetGroupDataForId(i).status = states[i];
		Load("Main_Packs_Select", name => {
			Screens(name);
			// Pack 1 is given a starting invite count of 2 while three codes exist. It is expected
			// to fill only its first invite slot, and pack 2 both.
			GameObject.Find("Pack1").GetComponent<FPPackDisplay>().startInviteCount = 2;
		});
		Engine.Frame();

		Assert.Equal(new[] { true, false, false, false }, new[] { "groupUnlocked0", "groupLockedStars0", "groupLockedInvite0", "groupUnlockedAnimating0" }.Select(Shown));
		Assert.True(Shown("groupLockedStars1"));
		Assert.True(Shown("groupLockedInvite2"));
		Assert.True(Shown("groupUnlockedAnimating3"));
		Assert.True(Shown("groupLockedSecret4") && !Shown("groupUnlocked4"));
		Assert.Equal("0/9", Find<tk2dTextMesh>("Earned1").text);
		Assert.Equal("0/6", Find<tk2dTextMesh>("Required1").text);
		Assert.Equal(new[] { 1f, 0f }, new[] { "Fill10", "Fill11" }.Select(n => Find<tk2dSprite>(n).color.a));
		Assert.Equal(new[] { 1f, 1f }, new[] { "Fill20", "Fill21" }.Select(n => Find<tk2dSprite>(n).color.a));
		Assert.Contains("Ads: interstitial shown", Said);
	}

	[Fact]
	public void SwipesMoveOnePackWithinTheStripAndPackParametersJumpThere() {
		OpenPacks();
		// A swipe of -300 moves one pack; each pack is 8 units, so index 1 sits at x = -8. Two
		// swipes of +300 stop at 0, and five of -100 stop at the last pack, 4.
		Swipe(-300f);
		Assert.Equal(1, Strip.currentPackIndex);
		Engine.Run(0.7f);
		Assert.Equal(-8f, Strip.transform.localPosition.x, 3);
		Swipe(300f);
		Swipe(300f);
		Assert.Equal(0, Strip.currentPackIndex);
		for (int i = 0; i < 5; i++) Swipe(-100f);
		Assert.Equal(4, Strip.currentPackIndex);

		// The Pack3 parameter jumps to index 3, which settles at 3 × -8 = -24.
		FPSceneManager.TransitionToLevelWithParam("Main_Packs_Select", "Pack3");
		Engine.Run(1f);
		Assert.Equal(3, Strip.currentPackIndex);
		Engine.Run(2f);
		Assert.Equal(-24f, Strip.transform.localPosition.x, 3);
	}

	[Fact]
	public void UnlockPlaysOnlyFromTheUnlockingStateAndTheSecretPackOpensWithAnInviteeCodeOrPremium() {
		OpenPacks();
		FPPackDisplay locked = Strip.displayPacks[1];
		FPPackDisplay unlocking = Strip.displayPacks[3];
		FPSceneManager.GetGroupDataForId(3).status = Status.Unlocked_Invite_Animate;
		// Unlock is expected to do nothing on a Locked_Stars_Invite pack. On the animating pack it
		// ends Unlocked, saved under groupStatus3, with its unlocked group shown and its play
		// button released.
		locked.Unlock();
		unlocking.Unlock();
		Engine.Run(0.6f);
		Assert.Equal(Status.Locked_Stars_Invite, FPSceneManager.GetGroupDataForId(1).status);
		Assert.Equal(Status.Unlocked, FPSceneManager.GetGroupDataForId(3).status);
		Assert.Equal((int)Status.Unlocked, ES2.Load<int>("groupStatus3"));
		Assert.True(Shown("groupUnlocked3"));
		Assert.False(unlocking.btnPlay.GetComponent<Rigidbody2D>().isKinematic);

		FPPackDisplay secret = Strip.displayPacks[4];
		// The secret pack opens with an invitee code. With no code and premium set, it opens again
		// after its unlocked group was hidden.
		FPInviteData.singleton.inviteeCode = "abcdefg";
		secret.Show();
		Assert.True(Shown("groupUnlocked4"));
		Assert.False(secret.btnPlay.GetComponent<Rigidbody2D>().isKinematic);
		FPInviteData.singleton.inviteeCode = null;
		FPProgressManager.singleton.isPremiumUser = true;
		GameObject.Find("groupUnlocked4").SetActive(false);
		secret.Show();
		Assert.True(Shown("groupUnlocked4"));
	}

	[Fact]
	public void PackSelectButtonsOpenTheirScenesAndUpgradeAsksWithThePriceWhenTheStoreCanSell() {
		OpenPacks();
		string[] buttons = { "BackBtnPressed", "LoadLevelSelect1", "LoadLevelSelect4", "PlayPackSecret", "EnterInvite", "SendInvite", "UpgradePack2" };
		string[] scenes = { "Main", "LevelSelectPack01", "LevelSelectPack04", "LevelSelectPack05", "MainInvitepage", "MainInvitepage", "MainPageSetting" };
		// Only EnterInvite carries a parameter, Card2; every other scene expects an empty one.
		string[] parameters = { "", "", "", "", "Card2", "", "" };
		for (int i = 0; i < buttons.Length; i++) {
			Load("Main_Packs_Select", Screens);
			// For the last button the store is not ready, so the upgrade goes to the settings
			// page; with the store ready, the upgrade shows a priced dialog and stays on pack
			// select.
			if (i == buttons.Length - 1) FPIAP.singleton.isReady = false;
			GameObject.Find("Scripts").SendMessage(buttons[i]);
			Engine.Run(1f);
			Assert.Equal(scenes[i], Application.loadedLevelName);
			Assert.Equal(parameters[i], FPSceneManager.GetParamForLevel(scenes[i]));
		}

		FPIAP.singleton.isReady = true;
		Load("Main_Packs_Select", Screens);
		GameObject.Find("Scripts").SendMessage("UpgradePack3");
		Assert.Contains("showDialog(\"Unlock every pack now for $2.99?\"", Said);
		Assert.Equal("Main_Packs_Select", Application.loadedLevelName);
	}

	[Fact]
	public void LevelButtonsShowLocksOrStarsAndOnlyUnlockedLevelsOpen() {
		Boot();
		// Level01 completed with 10 is expected to show two filled stars; Level02 is open with
		// three empty stars, and Level03 shows only its lock.
		FPProgressManager.SetLevelCompletedWithScore("Level01", 10);
		Load("LevelSelectPack01", Screens);
		Engine.Frame();
		// The first ball is released on the first frame and the second not yet; the third is
		// released within 0.3 s.
		Assert.False(Find<Rigidbody2D>("Ball0").isKinematic);
		Assert.True(Find<Rigidbody2D>("Ball1").isKinematic);
		Engine.Run(0.3f);
		Assert.False(Find<Rigidbody2D>("Ball2").isKinematic);

		Assert.Equal(new[] { true, true, false }, new[] { "Filled00", "Filled01", "Filled02" }.Select(Shown));
		Assert.True(Shown("Empty02") && Shown("Title0") && !Shown("Lock0"));
		Assert.Equal(new[] { false, true, true, true }, new[] { "Filled10", "Empty10", "Empty11", "Empty12" }.Select(Shown));
		Assert.True(Shown("Lock2") && !Shown("Title2"));
		Assert.Contains("Ads: banner shown at Bottom", Said);

		FPScreenSelectLevel screen = Object.FindObjectOfType<FPScreenSelectLevel>();
		// The locked level's button is ignored, and the open one hides the banner and loads
		// Level02.
		screen.LevelBtnPressed(GameObject.Find("Level2"));
		Engine.Run(1f);
		Assert.Equal("LevelSelectPack01", Application.loadedLevelName);
		screen.LevelBtnPressed(GameObject.Find("Level1"));
		Assert.Contains("Ads: banner hidden", Said);
		Engine.Run(1f);
		Assert.Equal("Level02", Application.loadedLevelName);

		Load("LevelSelectPack01", Screens);
		Object.FindObjectOfType<FPScreenSelectLevel>().BackBtnPressed();
		Engine.Run(1f);
		Assert.Equal("Main_Packs_Select", Application.loadedLevelName);
	}
}
