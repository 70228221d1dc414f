/*
 * Card where the player enters a friend's invite code. A private status drives UpdateDisplay,
 * which toggles the done and not-done groups and sets the sub-message; it hides the buttons while
 * submitting and shows them on failure. SubmitInviteCode reports success at once if a code is
 * already stored. Otherwise it hands the typed code to FPInviteData and waits for
 * onSubmitInviteeCodeDone, which is subscribed in Awake and removed in OnDestroy. On the
 * first-invite path, success returns to Main after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPCardDisplayEnterInviteCode : FPCardDisplay
{
	public Transform groupDone;
	public Transform groupNotDone;
	public tk2dTextMesh textInviteeCode;
	public tk2dTextMesh textSubMessage;

	public bool isFirstInvite;
	public tk2dUITextInput textInput;
	
	private string inviteeCode = string.Empty;
	private SubmitStatus submitStatus = SubmitStatus.idle;

	void Start()
	{
	}
	
	// Update method
	public override void Update()
	{
		// Replaces the base Update instead of calling it, so the stored-code check runs only once,
		// on the first frame.
		if(!isReady)
		{
			isReady = true;
			if(FPInviteData.HasInviteeCode())
			{
				submitStatus = SubmitStatus.success;
			}
			UpdateDisplay();
		}
	}
	
	// Show and hide
	public override void Show()
	{
		// Buttons stay hidden while a request is pending.
		if(submitStatus == SubmitStatus.submitting)
			return;
		base.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Awake()
	{
		base.Awake();
		FPInviteData.singleton.onSubmitInviteeCodeDone += OnInviteCodeDone;
	}
	
	void OnDestroy()
	{
		FPInviteData.singleton.onSubmitInviteeCodeDone -= OnInviteCodeDone;
	}
	
	public void SubmitInviteCode()
	{
		// A code that is already stored counts as a finished success, and no new request is made.
		string inviteeCode = FPInviteData.GetInviteeCode();
		if(!string.IsNullOrEmpty(inviteeCode))
		{
			OnInviteCodeDone(FPInviteData.SubmitInviteeResult.Success);
			return;
		}
		
		string code = textInput.Text;
		// The code reaches the request through a field on the singleton, not as an argument.
		FPInviteData.singleton.inviteCodeToSubmit = code;
		// The status is set and shown before the request, so the result replaces it.
		submitStatus = SubmitStatus.submitting;
		UpdateDisplay();
		FPInviteData.TrySubmitInviteeCode();
	}
	
	public void CancelSubmitInviteCode()
	{
		FPSceneManager.TransitionToLevel("Main");
	}
	
	/// <summary>
	/// Any result other than the three named ones becomes unknownerror.
	/// </summary>
	public void OnInviteCodeDone(FPInviteData.SubmitInviteeResult result)
	{
		
		if(result == FPInviteData.SubmitInviteeResult.Success)
		{
			Debug.Log("Success");
			submitStatus = SubmitStatus.success;
			if(isFirstInvite)
			{
				StartCoroutine(DelayDismiss());
			}
		}
		else if(result == FPInviteData.SubmitInviteeResult.ConnectionFail)
		{
			Debug.Log("Connection Fail");
			submitStatus = SubmitStatus.connectionfail;
		}
		else if(result == FPInviteData.SubmitInviteeResult.NotFound)
		{
			Debug.Log("Not found, check code");
			submitStatus = SubmitStatus.codenotfound;
		}
		else
		{
			Debug.Log("Unknown Error");
			submitStatus = SubmitStatus.unknownerror;
		}
		
		UpdateDisplay();
		Debug.Log("OnInviteCodeDone 2");
	}
	
	enum SubmitStatus
	{
		idle,
		submitting,
		success,
		connectionfail,
		codenotfound,
		unknownerror,
	}
	
	IEnumerator DelayDismiss()
	{
		yield return new WaitForSeconds(2);
		FPSceneManager.TransitionToLevel("Main");
	}
	
	void UpdateDisplay()
	{
		Debug.Log("UpdateDisplay 11");
		if(submitStatus == SubmitStatus.success)
		{
			// On success the code is read back from storage, so the stored code is shown rather
			// than the typed one.
			inviteeCode = FPInviteData.GetInviteeCode();
			textInviteeCode.text = string.Empty + inviteeCode;
			groupDone.gameObject.SetActive(true);
			groupNotDone.gameObject.SetActive(false);
		}
		else
		{
			groupDone.gameObject.SetActive(false);
			groupNotDone.gameObject.SetActive(true);
		}
		
		// Idle and success leave the sub-message and the buttons unchanged here.
		if(submitStatus == SubmitStatus.connectionfail)
		{
			textSubMessage.text = I2.Loc.ScriptLocalization.TextConnectionFailed;
			Show();
		}
		else if(submitStatus == SubmitStatus.codenotfound)
		{
			textSubMessage.text = I2.Loc.ScriptLocalization.TextCodeNotFound;
			Show();
		}
		else if(submitStatus == SubmitStatus.unknownerror)
		{
			textSubMessage.text = I2.Loc.ScriptLocalization.TextSubmissionFailedTryAgain;
			Show();
		}
		else if(submitStatus == SubmitStatus.submitting)
		{
			textSubMessage.text = I2.Loc.ScriptLocalization.TextSubmitting;
			Hide();
		}
	}
}
