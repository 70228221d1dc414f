/*
 * Routes the player on entering the main menu. First-time players go to the invite-code scene,
 * players who have not finished the tutorial go to the tutorial, and everyone else passes through
 * MainLoading once before the menu itself is shown. Static flags keep their values across
 * Application.LoadLevel, so on a later entry Start fades in the title, shows the bottom banner and
 * arms the invite prompt. Update waits until FPProgressManager's singleton reports ready before
 * running the prompt check. The prompt's alert buttons call back PromptInviteOK or
 * PromptInviteCancel by name.
 */
using System;
using UnityEngine;
using Parse;
using I2.Loc;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class FPScreenMain : MonoBehaviour
{
	public tk2dSprite titleSprite;

	/// <summary>
	/// Static, so it keeps its value across scene loads. While it is false, Start sends the player
	/// to MainLoading instead of setting up the menu.
	/// </summary>
	private static bool hasReloadOnce = false;
	private static bool startup = true;

	void Start()
	{
        if (FPProgressManager.IsFirstStart()) {
            // invitation isFirstStart
            Application.LoadLevel("MainEnterInviteeCode");
            hasReloadOnce = true;
        }
        else if(!FPProgressManager.IsTutorialDone()) {
            Application.LoadLevel("LevelTutorialStart");
            hasReloadOnce = true;
        }
        else
		{
			// The first arrival after launch goes through MainLoading; later arrivals find the
			// flag set and build the menu.
			if(!hasReloadOnce)
			{
				hasReloadOnce = true;
				Application.LoadLevel("MainLoading");
			}
			else
			{
				// Color is a struct, so a copy is edited and passed as the tween target, taking
				// alpha to 1 over 0.5 s.
				Color newColor = titleSprite.color;
				newColor.a = 1f;
                Holoville.HOTween.HOTween.To(titleSprite, 0.5f, "color", newColor);

                // The prompt is not shown here; it is deferred to Update, which waits until the
                // progress manager is ready.
                shouldCheckPromptInvite = true;
                SingletonMonoBehaviour<FPProgressManager>.singleton.ShowAdBannerBtm();

				startup = false;
			}
		}
	}
    
    private bool isReady = false;
    private bool shouldCheckPromptInvite = false;

    void Update() 
    {
        // isReady latches, so the prompt check runs at most once per instance, on the first frame
        // the manager reports ready.
        if (isReady == false && SingletonMonoBehaviour<FPProgressManager>.singleton.isReady) {
            isReady = true;

            if (shouldCheckPromptInvite) {
                shouldCheckPromptInvite = false;
                CheckShouldPromptInvite();
            }
        }
    }

    /// PROMPT INVITE
    private void CheckShouldPromptInvite()
    {
        bool shouldPrompt = FPProgressManager.ShouldPromptShareInvite();
        if (shouldPrompt) {

            Analytics.gua.sendEventHit("InviteCode", "PromptInvite");
            // The prompt time is recorded before the invite code is read, so an empty code still
            // counts as a prompt while no alert is shown.
            FPProgressManager.SetLastPromptInviteTime();
            
            String inviteCode = FPInviteData.GetInviteCode();
            if (String.IsNullOrEmpty(inviteCode)) return;

            string title = I2.Loc.ScriptLocalization.TextEnjoyingBounsyv;
            string content = I2.Loc.ScriptLocalization.TextWouldYouLikeToShare.Replace("%s", inviteCode);

            // The last three arguments name the "Scripts" target and the two methods below, which
            // are called by name when the player answers.
            NativeApple.ShowAlertView(
                title, content, I2.Loc.ScriptLocalization.TextYesv, I2.Loc.ScriptLocalization.TextLater,
                "Scripts", "PromptInviteOK", "PromptInviteCancel");
        }
    }
    
    public void PromptInviteOK() {
        Analytics.gua.sendEventHit("InviteCode", "Share", "ViaPrompt");
        
        // %s becomes the player's invite code and %x the fixed share address.
        string targetText = I2.Loc.ScriptLocalization.TextShareTemplate.Replace("%s", FPInviteData.GetInviteCode()).Replace("%x", "http://invite.example/game");
        NativeApple.ShareText(targetText);
    }
    public void PromptInviteCancel() {
    }

	/// <summary>
	/// Once set, Play, Reward and Setting ignore further presses, so only one of those transitions
	/// starts; Help and Achievement do not check it.
	/// </summary>
	private bool pressedButton = false;

    public void PlayButtonPressed()
    {
        if (pressedButton) return;
        pressedButton = true;
		FPSceneManager.TransitionToLevel("Main_Packs_Select");
    }

	public void RewardButtonPressed()
	{
        if (pressedButton) return;
        pressedButton = true;
		FPSceneManager.TransitionToLevel("MainInvitepage");
	}

	public void SettingButtonPressed()
	{
        if (pressedButton) return;
        pressedButton = true;
		FPSceneManager.TransitionToLevel("MainPageSetting");
	}

	public void HelpButtonPressed()
	{
		FPSceneManager.TransitionToLevel("MainPageHelp");
	}

	public void AchievementButtonPressed()
	{
		FPSceneManager.TransitionToLevel("MainInvitepage");
	}
    
    public void ShowEverplayDashboard()
    {
        // Skipped only after a guarded button has started a transition; this method does not set
        // the flag itself.
        if (pressedButton) {
            return;
        }
        Everyplay.SharedInstance.ShowWithPath("/feed/game");
    }
}
