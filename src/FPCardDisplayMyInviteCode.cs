/*
 * Shows the player's own invite code. UpdateInviteCode runs at Start and on FPInviteData's
 * data-updated and fetch-done events. With no code it shows a dash and a reload hint; otherwise it
 * shows the code and the reward text, and it calls Show in both cases. Show chooses which button
 * is active: reload when there is no code, invite when there is one.
 */
using UnityEngine;

public class FPCardDisplayMyInviteCode : FPCardDisplay
{
	public tk2dTextMesh textInviteCode;
	public tk2dTextMesh description;
		
	public Transform btnInvite;
	public Transform btnReload;
	
	void Start()
	{
		UpdateInviteCode();
		// The branch taken when a code exists has an empty body.
		if(!string.IsNullOrEmpty(FPInviteData.GetInviteCode()))
		{
		}
	}
	
	// Update method
	public override void Update()
	{
		base.Update();
	}
	
	// Show and hide
	public override void Show()
	{
		if(string.IsNullOrEmpty(FPInviteData.GetInviteCode()))
		{
			btnInvite.gameObject.SetActive(false);
			btnReload.gameObject.SetActive(true);
		}
		else
		{
			btnInvite.gameObject.SetActive(true);
			btnReload.gameObject.SetActive(false);
		}
		base.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Awake()
	{
		base.Awake();
		FPInviteData.singleton.onInviteDataUpdated += OnInviteDataUpdated;
		FPInviteData.singleton.onFetchInviteCodeDone += OnFetchInviteCodeDone;
	}
	
	void OnDestroy()
	{
		FPInviteData.singleton.onInviteDataUpdated -= OnInviteDataUpdated;
		FPInviteData.singleton.onFetchInviteCodeDone -= OnFetchInviteCodeDone;
	}
	
	public void OnInviteDataUpdated()
	{
		UpdateInviteCode();
	}
	
	public void OnFetchInviteCodeDone()
	{
		UpdateInviteCode();
	}
	
	void UpdateInviteCode()
	{
		if(string.IsNullOrEmpty(FPInviteData.GetInviteCode()))
		{
			textInviteCode.text = "-";
			description.text = I2.Loc.ScriptLocalization.TextCheckConnectionReload;
			Show();
		}
		else
		{
			string text = FPInviteData.GetInviteCode();
			textInviteCode.text = string.Empty + text;
			description.text = I2.Loc.ScriptLocalization.TextForEvery2FriendUnlockFree;
			Show();
		}
		
	}
	
	public void Reload()
	{
		// The buttons are hidden before fetching; the fetch-done event brings them back through
		// UpdateInviteCode.
		Hide();
		FPInviteData.TryFetchInviteCode();
	}
	
	public void ShareInviteCode()
	{
		// The %s placeholder in the localized template receives the invite code, and %x receives a
		// constant string.
		string msg = I2.Loc.ScriptLocalization.TextShareTemplate.Replace("%s",FPInviteData.GetInviteCode()).Replace("%x","http://invite.example/game");
		NativeApple.ShareText(msg);
	}
	
}
