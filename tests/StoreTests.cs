/*
 * Drives the store, restore, language, ad and replay features through whole scenes, asserting on
 * card texts, saved values and the lines collected in Said. Each test boots the game first, or
 * builds its boot scene by hand in the replay test. Scenes are loaded with a setup callback, and
 * time is moved by Engine.Frame and Engine.Run. The settings cards are reached through Card, which
 * loads MainPageSetting with SettingsPage as its setup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The store, restore, language, ads and replay recording on their stand-ins.</summary>
public class StoreTests : GameTest {

	/// <summary>
	/// Scene setup for Load that acts only on MainPageSetting and gives each of the three settings
	/// cards one extra button transform, named "Button" plus the card's name, on a new Rigidbody2D
	/// object.
	/// </summary>
	static void SettingsPage(string name) {
		if (name != "MainPageSetting") return;
		FPCardDisplay[] cards = { Card<FPCardDisplayIAPBuy>(), Card<FPCardDisplayRestorePurchase>(), Card<FPCardDisplayChangeLanguage>() };
		foreach (FPCardDisplay card in cards) card.buttons.Add(Make<Rigidbody2D>("Button" + card.name).transform);
	}

	/// <summary>
	/// Loads the scene with SettingsPage, advances one frame so the loaded objects run their
	/// startup, then returns the first object of type T found.
	/// </summary>
	static T Card<T>(string name) where T : Object {
		Load(name, SettingsPage);
		Engine.Frame();
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Counts the lines of a log that begin with the given prefix, so a test can compare counts
	/// before and after an action, e.g. two "Ads: banner shown at Bottom" lines give 2.
	/// </summary>
	static int Count(string said, string line) {
		return said.Split('\n').Count(l => l.StartsWith(line));
	}

	[Fact]
	public void APurchaseFailsOnTheUnpaidStoreAndAnApprovedOneMakesThePlayerPremium() {
		Boot();
		Engine.Run(1f);
		FPCardDisplayIAPBuy card = Card<FPCardDisplayIAPBuy>("MainPageSetting");
		Assert.Equal("$2.99", card.priceText.text);
		// Buy shows "Purchasing..." at once and reports its result only on the next frame. While
		// purchases are not approved, that result is a failure.
		card.Buy();
		Assert.Equal("Purchasing...", card.statusText.text);
		Engine.Frame();
		Assert.Equal("Purchase failed. Please try again.", card.statusText.text);
		Assert.False(FPProgressManager.singleton.isPremiumUser);
		Assert.False(FPIAP.HasPurchased());

		// A banner is shown before the approved purchase so the test can check that becoming
		// premium hides it.
		FPProgressManager.singleton.ShowAdBannerBtm();
		Unibiller.approvesPurchases = true;
		card.Buy();
		Engine.Frame();
		Assert.Equal("Purchase successful!", card.statusText.text);
		Assert.True(FPProgressManager.singleton.isPremiumUser);
		Assert.True(ES2.Load<bool>("isPremiumUser"));
		Assert.True(FPIAP.HasPurchased());
		// Becoming premium also unlocks the group with id 4.
		Assert.Equal(FPGroupData.FPGroupStatus.Unlocked, FPSceneManager.GetGroupDataForId(4).status);
		Assert.Contains("Ads: banner hidden", Said);
	}

	[Fact]
	public void TheUpgradeAlertBuysThroughTheStoreAndShowsTheFailureAndThePriceFallsBackWhenTheStoreCannotSell() {
		Boot();
		Load("Main_Packs_Select", name => Make<FPGroupSelect>("Scripts", "Scripts"));
		GameObject.Find("Scripts").SendMessage("UpgradePack4");
		Assert.Contains("Unlock every pack now for $2.99?", Said);
		// Accepting the alert starts the purchase under a native spinner. One frame later the
		// spinner is hidden and the failure dialog names PurchaseOKReload on Scripts as its OK
		// handler.
		GameObject.Find("Scripts").SendMessage("UpgradeCallbackOK", string.Empty);
		Assert.Contains("Device: getProgressDialog.ShowSpinnerDialog", Said);
		Engine.Frame();
		Assert.Contains("Device: getProgressDialog.HideNativeProgressDialog", Said);
		Assert.Contains("showDialog(\"Purchase failed. Please try again.\", [OK, PurchaseOKReload, Scripts]", Said);
		Assert.False(FPProgressManager.singleton.isPremiumUser);

		// When the store is not ready, GetPriceText gives the fallback price instead of the
		// store's.
		FPIAP.singleton.isReady = false;
		Assert.Equal("$0.99", FPIAP.GetPriceText());
	}

	[Fact]
	public void RestoringHidesTheCardShowsItAgainWhenNothingIsFoundAndRestoredPurchasesMakeThePlayerPremium() {
		Boot();
		FPCardDisplayRestorePurchase card = Card<FPCardDisplayRestorePurchase>("MainPageSetting");
		card.Show();
		Rigidbody2D button = card.buttonBodies[0];
		// Restore sets the status text and pushes the card's first button upward at 36 units per
		// second. The "Show 2" count taken next lets the test see that a failed restore shows the
		// card once more.
		card.Restore();
		Assert.Equal("Restoring...", card.statusText.text);
		Assert.Equal(36f, button.velocity.y, 3);
		int shown = Count(Said, "Show 2");
		Engine.Frame();
		Assert.Equal("Restore failed.", card.statusText.text);
		Assert.Equal(shown + 1, Count(Said, "Show 2"));
		Assert.False(FPProgressManager.singleton.isPremiumUser);

		Unibiller.hasPurchasesToRestore = true;
		card.Restore();
		Engine.Frame();
		Assert.Equal("Purchases restored.", card.statusText.text);
		Assert.True(FPProgressManager.singleton.isPremiumUser);
		Assert.True(FPIAP.HasPurchased());
	}

	[Fact]
	public void TheLanguageCardWrapsOverTheLanguagesAndSetsSavesAndAppliesTheChoice() {
		Boot();
		FPCardDisplayChangeLanguage card = Card<FPCardDisplayChangeLanguage>("MainPageSetting");
		Assert.Equal("English", card.textLanguage.text);
		// Stepping back from English wraps to the last language. Four forward steps then pass
		// through all four languages and return to Chinese.
		card.PrevLangSelect();
		Assert.Equal("Chinese", card.textLanguage.text);
		string[] seen = Enumerable.Range(0, 4).Select(i => {
			card.NextLangSelect();
			return card.textLanguage.text;
		}).ToArray();
		Assert.Equal(new[] { "English", "Japanese", "Russian", "Chinese" }, seen);
		// One step back from Chinese selects Russian. SetLang saves "Russian (Russia)", switches
		// the localized texts and reloads Main within the following second.
		card.PrevLangSelect();
		card.SetLang();
		Engine.Run(1f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal("Russian (Russia)", ES2.Load<string>("prefLang"));
		Assert.Equal("Да", I2.Loc.ScriptLocalization.TextYesv);

		card = Card<FPCardDisplayChangeLanguage>("MainPageSetting");
		Assert.Equal("Russian", card.textLanguage.text);
		card.SetLang();
		// A restart followed by a new boot shows that the saved choice is applied again at
		// startup.
		Restart();
		Boot();
		Engine.Frame();
		Assert.Equal("Russian (Russia)", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void BannersShowOnceUntilHiddenOrPausedAndInterstitialsShowWhenReadyOrOnArrivalButNeverForPremiumOrOffline() {
		// While offline, neither a banner nor an interstitial produces any ad line.
		Application.internetReachability = NetworkReachability.NotReachable;
		Boot();
		FPProgressManager ads = FPProgressManager.singleton;
		ads.ShowAdBannerBtm();
		FPProgressManager.DisplayFullAd();
		Engine.Frame();
		Assert.DoesNotContain("Ads:", Said);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Run(5f);
		ads.ShowAdBannerBtm();
		// A second show at the same position adds no line until the banner is hidden; pausing
		// hides it, so the next bottom show counts again.
		ads.ShowAdBannerBtm();
		Assert.Equal(1, Count(Said, "Ads: banner shown at Bottom"));
		ads.ShowAdBannerTop();
		ads.ShowAdBannerTop();
		Assert.Equal(1, Count(Said, "Ads: banner shown at Top"));
		Engine.Pause(true);
		ads.ShowAdBannerBtm();
		Assert.Equal(2, Count(Said, "Ads: banner shown at Bottom"));
		Assert.Equal(1, Count(Said, "Ads: banner hidden"));

		// One frame later an interstitial appears. A DisplayFullAd call shows nothing at once, and
		// its ad appears on the next frame.
		Engine.Frame();
		Assert.Equal(1, Count(Said, "Ads: interstitial shown"));
		FPProgressManager.DisplayFullAd();
		Assert.Equal(1, Count(Said, "Ads: interstitial shown"));
		Engine.Frame();
		Assert.Equal(2, Count(Said, "Ads: interstitial shown"));

		// Once the player is premium, neither kind of ad shows, even after time passes.
		ads.isPremiumUser = true;
		ads.HideAdBanner();
		ads.ShowAdBannerBtm();
		FPProgressManager.DisplayFullAd();
		Engine.Run(0.1f);
		Assert.Equal(2, Count(Said, "Ads: banner shown at Bottom"));
		Assert.Equal(2, Count(Said, "Ads: interstitial shown"));
	}

	[Fact]
	public void ReplaysDoNotRecordWhileDisabledAndTheFeedButtonsOpenTheGameFeed() {
		GameObject boot = Host.BootScene(Host.LevelData);
		boot.GetComponent<FPProgressManager>().everplayEnabled = true;
		// everplayEnabled was set to true on the boot scene, yet it reads false once the boot is
		// ready.
		Host.RunUntilReady();
		Assert.False(FPProgressManager.singleton.everplayEnabled);

		Load("Level01", name => {
			Host.Level(name);
			GameObject.FindGameObjectWithTag("Menu").AddComponent<FPEnable>();
		});
		Engine.Run(2.7f);
		Tap();
		Engine.Run(1f);
		GameObject menu = GameObject.FindGameObjectWithTag("Menu");
		menu.GetComponent<FPEverplayManager>().StopRecording();
		// While recording is disabled, nothing logs a recording, yet the menu's Everplay button
		// still opens the game feed.
		Assert.DoesNotContain("Replay: recording", Said);
		menu.GetComponent<FPMenu>().ShowEverplay();
		Engine.Run(0.3f);
		Assert.Contains("Replay: opening /feed/game", Said);

		// With recording enabled, loading a level starts a recording, and leaving for Main stops
		// it.
		FPProgressManager.singleton.everplayEnabled = true;
		Load("Level01", Host.Level);
		Engine.Frame();
		Assert.Contains("Replay: recording\n", Said);
		Load("Main", name => { });
		Assert.Contains("Replay: recording stopped", Said);
	}
}
