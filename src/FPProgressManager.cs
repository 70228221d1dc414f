/*
 * Singleton for saved progress and settings, stored through ES2 under fixed keys. Start loads the
 * data (or deletes it in the editor), counts the session and saves. Update waits for
 * FPSceneManager, then reads the IAP premium flag, totals the stars, updates the group statuses,
 * reloads and sets isReady, which the pack displays poll. It also applies the preferred language
 * once, decides when to prompt for invites, and manages the AdMob banners and interstitial.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPProgressManager : SingletonMonoBehaviour<FPProgressManager> {
	/// <summary>
	/// -1 means not computed yet; GetTotalStarsEarned and GetStarsEarnedForGroup recompute on that
	/// value.
	/// </summary>
	public int totalStars = -1;
	
	public string lastPlayedLevel;
	public bool isPremiumUser;
	
	public bool isReady = false;
	
	public int sessionCount;
	/// <summary>
	/// Unix timestamp in seconds, compared against now in ShouldPromptShareInvite.
	/// </summary>
	public double lastPromptTime;

	public bool everplayEnabled;
	/// <summary>
	/// Once set, ShouldPromptShareInvite returns false; Save does not store it.
	/// </summary>
	public bool didSayYes;
	
	public List<string> supportedLanguages = new List<string>();
	private bool isLanguageLoaded;

	private bool _firstTime;

	public FPProgressManager() {
		
	}
	
	void Start() {
		InitAd();
	
		// Data is deleted only in the editor with the flag set, and that path skips the session
		// increment.
		if (FPSceneManager.singleton.deleteSaveData && Application.isEditor) {
			DeleteSaveData();
		} else {
			Load();
			
			// Incremented after Load, so a first launch (where Load stores 0) counts as session 1.
			sessionCount++;
			Save();
		}
		
		everplayEnabled = false;
						
		everplayEnabled = false;
	}
	
	/// <summary>
	/// Returns false when a prompt was already given, the manager is not ready, the user is premium
	/// or more than 2 friends were invited. Otherwise it returns true after 24 hours since the last
	/// prompt, in session 5, or in every session divisible by 10, and sets didSayYes. This method
	/// does not update lastPromptTime.
	/// </summary>
	public static bool ShouldPromptShareInvite() {
		if (FPProgressManager.singleton.didSayYes) {
			return false;
		}
		
		if (!FPProgressManager.singleton.isReady) {
			return false;
		}
		
		if (FPProgressManager.singleton.isPremiumUser) {
			return false;
		}
		
		if (FPInviteData.GetInvitedCount() > 2) {
			return false;
		}
		
		double currentDateTime = FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now);
		double timePassedSinceLastPrompt = (currentDateTime - FPProgressManager.singleton.lastPromptTime);
		
		// should prompt if time passed is more than 24 hours
		if (timePassedSinceLastPrompt > 24 * 60 * 60) {
			FPProgressManager.singleton.didSayYes = true;
			return true;
		}
		
		Debug.Log ("ShouldPromptShareInvite 4");
		
		// 5th session
		if (FPProgressManager.singleton.sessionCount == 5) {
			Debug.Log ("ShouldPromptShareInvite 5");
			FPProgressManager.singleton.didSayYes = true;
			return true;
		}
		
		if (FPProgressManager.singleton.sessionCount % 10 == 0) {
			Debug.Log ("ShouldPromptShareInvite 6");
			FPProgressManager.singleton.didSayYes = true;
			return true;
		}
		
		Debug.Log ("ShouldPromptShareInvite 7: " + FPProgressManager.singleton.sessionCount);
		
		return false;
	}
	
	public static void SetLastPromptInviteTime() {
		FPProgressManager.singleton.lastPromptTime = FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now);
		Save();
	}
	
	void Update() {
		// The block runs once, on the first frame the scene manager is ready.
		if (!isReady) {
			if (FPSceneManager.singleton.isReady) {
				// finalize all data here
				Debug.Log ("Goint to calculate total stars earned");
				isPremiumUser = FPIAP.HasPurchased();
				GetTotalStarsEarned();
				UpdateGroupStatus();

				Load();
				isReady = true;
			}
		}
		
		if (!isLanguageLoaded) {
			// The preference is applied only once the current language reads "English (United
			// States)"; until then the check repeats every frame.
			if (I2.Loc.LocalizationManager.CurrentLanguage.Equals("English (United States)")) {
				isLanguageLoaded = true;
				LoadLanguage();
			}
		}
	}
	
	/// <summary>
	/// Persists four fields; totalStars and didSayYes are not saved.
	/// </summary>
	public static void Save() {
		ES2.Save(FPProgressManager.singleton.lastPlayedLevel, "lastPlayedLevel");
		ES2.Save(FPProgressManager.singleton.isPremiumUser, "isPremiumUser");
		ES2.Save(FPProgressManager.singleton.sessionCount, "sessionCount");
		ES2.Save(FPProgressManager.singleton.lastPromptTime, "lastPromptTime");
	}
	
	/// <summary>
	/// Saves the key on the first call, so later calls, even in the same run, return false.
	/// </summary>
	public static bool IsFirstStart() {
		if (!ES2.Exists("FirstTimeStartUp")) {
			ES2.Save(true, "FirstTimeStartUp");
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Only the key's existence is checked, not its stored value.
	/// </summary>
	public static bool IsTutorialDone() {
		if (!ES2.Exists("TutorialCompleted")) {
			return false;
		}
		
		return true;
	}
	
	public static void SetTutorialDone() {
		ES2.Save(true, "TutorialCompleted");
	}
	
	/// <summary>
	/// With no "isPremiumUser" key it stores defaults and returns. When that key exists but
	/// "lastPromptTime" is missing, it resets the prompt time and session count, saves, and then
	/// loads all four values. On a fresh install the prompt clock starts now, so the 24-hour rule
	/// cannot fire for a day.
	/// </summary>
	public static void Load() {
		Debug.Log ("Load 1");
	
		if (!ES2.Exists("isPremiumUser")) {
			FPProgressManager.singleton.lastPlayedLevel = string.Empty;
			FPProgressManager.singleton.isPremiumUser = false;
			
			FPProgressManager.singleton.lastPromptTime = FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now);
			FPProgressManager.singleton.sessionCount = 0;
			
			Save();
			return;
		}

		// verify second time data
		if (!ES2.Exists("lastPromptTime")) {
			FPProgressManager.singleton.lastPromptTime = FPCommonUtil.DateTimeToUnixTimestamp(System.DateTime.Now);
			FPProgressManager.singleton.sessionCount = 0;
			
			Save();
		}
	
		// load everything
		FPProgressManager.singleton.lastPlayedLevel = ES2.Load<string>("lastPlayedLevel");
		FPProgressManager.singleton.isPremiumUser = ES2.Load<bool>("isPremiumUser");
		
		FPProgressManager.singleton.sessionCount = ES2.Load<int>("sessionCount");
		FPProgressManager.singleton.lastPromptTime = ES2.Load<double>("lastPromptTime");
		
		Debug.Log ("Load 2: " + FPProgressManager.singleton.isPremiumUser);
	}
	
	/// <summary>
	/// Nothing is deleted unless "lastPlayedLevel" exists; sessionCount, lastPromptTime, prefLang
	/// and the tutorial keys are kept.
	/// </summary>
	public static void DeleteSaveData() {		
		if (!ES2.Exists("lastPlayedLevel")) {
			return;
		}
		
		ES2.Delete("lastPlayedLevel");
		ES2.Delete("friendInvitationCode");
		ES2.Delete("myInvitationCode");
		ES2.Delete("friendsInvitedCount");
		ES2.Delete("isPremiumUser");
	}
	
	/// <summary>
	/// Unknown level names are ignored; stars are recomputed before group statuses are updated.
	/// </summary>
	public static void SetLevelCompletedWithScore(string levelName, int score) {
		FPLevelData level = FPSceneManager.GetLevelDataByName(levelName);
        if (level == null) {
        	return;
        }
        
        level.SetLevelCompleted(score);
        UpdateStarsEarned();
        UpdateGroupStatus();
	}
	
	public static int GetTotalStarsEarned() {
		if (FPProgressManager.singleton.totalStars == -1) {
			UpdateStarsEarned();
		}
		return FPProgressManager.singleton.totalStars;
	}
	
	/// <summary>
	/// Makes sure each group's starsEarned has been filled in before reading the requested group.
	/// </summary>
	public static int GetStarsEarnedForGroup(int group) {
		if (FPProgressManager.singleton.totalStars == -1) {
			UpdateStarsEarned();
		}
		FPGroupData data = FPSceneManager.GetGroupDataForId(group);
		return data.GetTotalStars();
	}
	
	public static int GetTotalInvited() {
		return FPInviteData.GetInvitedCount();
	}
	
	/// <summary>
	/// Walks the levels in order and adds each level's stars to the grand total and to its group's
	/// slot. Example: group 0 levels with 3 and 2 stars and a group 1 level with 1 give groups 5
	/// and 1 and a total of 6. A name missing from the dictionary throws, and level.group must be
	/// below the group count.
	/// </summary>
	public static void UpdateStarsEarned() {	
		Profile.StartProfile("GetStarsEarned()");	

		int numStarsEarned = 0;
		List<FPGroupData> groupDatas = FPSceneManager.GetGroupDatas();
		List<int> starsEarned = new List<int>();
		for (int i = 0; i < groupDatas.Count; i++) {
			starsEarned.Add(0);
		}
		
		List<string> levelOrders = FPSceneManager.GetLevelOrders();	
		Dictionary<string, FPLevelData> levelDatas = FPSceneManager.GetLevelDataDict();
		
		for (int i = 0; i < levelOrders.Count; i++) {
			FPLevelData level = levelDatas[levelOrders[i]];
			if (level == null) {
				continue;
			}
			
			int numStars = level.StarsAcquired();
			numStarsEarned += numStars;
			starsEarned[level.group] = starsEarned[level.group] + numStars;
		}
		
		for (int i = 0; i < starsEarned.Count; i++) {
			FPGroupData data = FPSceneManager.GetGroupDataForId(i);
			data.starsEarned = starsEarned[i];
		}
		
		Profile.EndProfile("GetStarsEarned()");
		FPProgressManager.singleton.totalStars = numStarsEarned;
	}
	
	public static void UpdateGroupStatus() {
		List<FPGroupData> datas = FPSceneManager.GetGroupDatas();
		for (int i = 0; i < datas.Count; i++) {
			datas[i].UpdateStatus();
		}
	}
	
	/// <summary>
	/// Unknown languages are ignored and not saved as the preference.
	/// </summary>
	public static void ChangeLanguage(string lang) {
		if (I2.Loc.LocalizationManager.HasLanguage(lang)) {
			I2.Loc.LocalizationManager.CurrentLanguage = lang;
			SetPrefferedLang(lang);
		}
	}
	
	/// <summary>
	/// A saved preference wins; without one, only a device language of "zh" switches to Chinese,
	/// and otherwise the current language is kept.
	/// </summary>
	public void LoadLanguage() {
		string langOnIOS = NativeApple.GetDevicePrefferedLang();
		string savedLang = GetPrefferedLang();
		Debug.Log ("loading lang1 : " + savedLang);
		
		if (string.IsNullOrEmpty(savedLang)) {
			if (!string.IsNullOrEmpty(langOnIOS)) {
				if (langOnIOS.Equals("zh")) {
					ChangeLanguage("Chinese (Chinese)");
				}
			}
			return;
		} else {
			ChangeLanguage(savedLang);
			Debug.Log ("loading lang2 : " + savedLang);
		}
	}
	
	public static string GetPrefferedLang() {
		if (!ES2.Exists("prefLang")) {
			return string.Empty;
		}
		
		return ES2.Load<string>("prefLang");
	}
	
	public static void SetPrefferedLang(string lang) {
		ES2.Save(lang, "prefLang");
	}

	// ad related
	private void InitAd() {
		if (!FPInviteData.singleton.hasInternet) {
			return;
		}
		
		AdMob.init("YOUR_ADMOB_BANNER_UNIT_ID_1","YOUR_ADMOB_BANNER_UNIT_ID_2");
		AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID_1", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_2");
		
		isAdInit = true;
	}
	
	private bool isAdInit;
	private bool isAdBannerShowingBtm;
	private bool isAdBannerShowingTop;
	
	/// <summary>
	/// The top and bottom banners exclude each other: showing one destroys the other first, and
	/// repeated calls for the same position do nothing.
	/// </summary>
	public void ShowAdBannerTop() {
		if (FPProgressManager.singleton.isPremiumUser) {
			return;
		}
		
		if (!isAdInit) {
			InitAd();
			if (!isAdInit) {
				return;
			}
		}
		
		if (isAdBannerShowingTop) {
			return;
		}
		
		if (isAdBannerShowingBtm) {
			HideAdBanner();
		}
		
		isAdBannerShowingTop = true;
		AdMob.createBanner(AdMobBanner.BANNER, AdMobLocation.Top);
	}
	
	public void ShowAdBannerBtm() {
		if (FPProgressManager.singleton.isPremiumUser) {
			return;
		}
		
		if (!isAdInit) {
			InitAd();
			if (!isAdInit) {
				return;
			}
		}
		
		if (isAdBannerShowingBtm) {
			return;
		}
		
		if (isAdBannerShowingTop) {
			HideAdBanner();
		}
		
		isAdBannerShowingBtm = true;
		AdMob.createBanner(AdMobBanner.BANNER, AdMobLocation.Bottom);
	}
	
	/// <summary>
	/// Destroys the banner and clears both position flags, whichever banner was showing.
	/// </summary>
	public void HideAdBanner() {
		if (!isAdInit) {
			return;
		}
		
		AdMob.destroyBanner();
		
		isAdBannerShowingBtm = false;
		isAdBannerShowingTop = false;
	}
	
	/// <summary>
	/// Runs on both pause and resume and clears the flags, so the next show call creates a new
	/// banner.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		isAdBannerShowingBtm = false;
		isAdBannerShowingTop = false;
	}
	
	private bool shouldShowInterstitial;
	private bool isInterstitialReady;
	
	public static void DisplayFullAd() {
		FPProgressManager.singleton.DisplayAd();
	}
	
	/// <summary>
	/// When no interstitial is loaded, it records the request and calls InitAd to load one;
	/// interstitialReceivedAdEvent then shows it. After a display the ready flag is cleared, so the
	/// next call loads a new ad.
	/// </summary>
	private void DisplayAd() {
		if (FPProgressManager.singleton.isPremiumUser) {
			return;
		}
	
		if (!isInterstitialReady) {
			shouldShowInterstitial = true;
			InitAd();
			return;
		}
		
		AdMob.displayInterstital();
		isInterstitialReady = false;
		shouldShowInterstitial = false;
	}
	
	/// <summary>
	/// Subscribed while enabled and removed in OnDisable, so a disabled manager receives no ad
	/// callbacks.
	/// </summary>
	void OnEnable() {
		AdMob.receivedAdEvent += receivedAdEvent;
		AdMob.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
	}


	void OnDisable() {
		AdMob.receivedAdEvent -= receivedAdEvent;
		AdMob.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMob.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
	}

	void receivedAdEvent() {
	}

	void failedToReceiveAdEvent( string error ) {
	}

	void interstitialReceivedAdEvent() {
	  isInterstitialReady = true;
	  if (shouldShowInterstitial) {
		DisplayAd();
	  }
	}

	/// <summary>
	/// Only the ready flag is cleared; a pending show request stays set, so a later successful load
	/// still displays the ad.
	/// </summary>
	void interstitialFailedToReceiveAdEvent( string error ) {
		isInterstitialReady = false;
	}
}
