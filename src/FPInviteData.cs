/*
 * Keeps one device's invite-referral record in step with a Parse "InviteData" table and a local
 * ES2 store. Update drives a polled state machine: each _Start state launches a coroutine and
 * moves to _Update, which does nothing until the coroutine itself writes the matching _Done state;
 * the _Done state then chooses the next step or a retry. The public static Try methods only raise
 * flags that the Idle state reads, so requests run one at a time, in Idle's priority order. Every
 * successful server read or save goes through UpdateObjectFromServer, which copies the record into
 * the public fields, notifies listeners and writes the local store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class FPInviteData:SingletonMonoBehaviour<FPInviteData>
{
	/// <summary>
	/// Outcome of one query for the player's record, used by both the first fetch and the later
	/// refresh; the refresh's _Done state compares it only against Success.
	/// </summary>
	private enum FetchInviteCodeResult
	{
		None,
		Success,
		NotFound,
		ConnectionFail,
		UnknownError
	}
	public delegate void OnFetchInviteCodeDone();
	public delegate void OnInviteDataUpdated();
	/// <summary>
	/// Receives the final result of an invitee submit, once, after the coroutine has finished and
	/// the state machine is back in Idle.
	/// </summary>
	public delegate void OnSubmitInviteeCodeDone(SubmitInviteeResult result);
	/// <summary>
	/// NotUnique is retried like a connection failure, and each retry saves a new record with a
	/// freshly generated code, so a code collision is resolved by trying again.
	/// </summary>
	private enum SubmitInviteCodeResult
	{
		None,
		Success,
		ConnectionFail,
		UnknownError,
		NotUnique
	}
	/// <summary>
	/// IncorrectCode is decided locally, before any request: the code to submit is empty or equals
	/// the player's own code.
	/// </summary>
	public enum SubmitInviteeResult
	{
		None,
		Success,
		NotFound,
		ConnectionFail,
		UnknownError,
		IncorrectCode
	}
	public string uid = null;
	public string inviteCode = null;
	public List<string> invitedCodes = new List<string>();
	public string inviteeCode = null;
	/// <summary>
	/// Server copy of the player's record; null until a query or a new-record save succeeds, and
	/// while it stays null Idle keeps starting refreshes.
	/// </summary>
	private ParseObject inviteDataObj = null;
	public bool cannotConnect = false;
	public bool isReady = false;
	public bool isLoading = false;
	public bool shouldStartSequenceOnInternetConnected = false;
	/// <summary>
	/// One retry counter shared by the fetch, create and refresh flows; each _Start state resets
	/// it, which works only because a single flow runs at a time.
	/// </summary>
	private int currentRetry = 0;
	/// <summary>
	/// The counter rises before each retry and the flow gives up once it reaches 5, so an operation
	/// runs at most six times: the first try plus five retries.
	/// </summary>
	private int maxRetry = 5;
	/// <summary>
	/// Generated codes are cut to this length, and CheckLocalData accepts a stored code only when
	/// it has exactly this length.
	/// </summary>
	private int codeTruncateLength = 7;
	/// <summary>
	/// Idle stops starting automatic refreshes once currRequestCount goes above 25; invitee submits
	/// add to the same count, and nothing here lowers it.
	/// </summary>
	private int maxRequest = 25;
	/// <summary>
	/// The caller must set this before TrySubmitInviteeCode; it is read only when the submit
	/// coroutine actually runs, on a later frame.
	/// </summary>
	public string inviteCodeToSubmit = string.Empty;
	public OnSubmitInviteeCodeDone onSubmitInviteeCodeDone;
	public OnInviteDataUpdated onInviteDataUpdated;
	public OnFetchInviteCodeDone onFetchInviteCodeDone;
	#region HAS INTERNET
	/// <summary>
	/// Written only by checkConnection; Idle reads it to decide whether an automatic refresh is
	/// worth starting.
	/// </summary>
	public bool hasInternet = false;
	private WWW www;
	#endregion


	public static string GetInviteCode ()
	{
		return singleton.inviteCode;
	}

	/// <summary>
	/// Null and empty both count as having no invitee code.
	/// </summary>
	public static bool HasInviteeCode ()
	{
		if (string.IsNullOrEmpty (singleton.inviteeCode)) {
			return false;
		}
	
		return true;
	}


	public static string GetInviteeCode ()
	{
		return singleton.inviteeCode;
	}

	/// <summary>
	/// LoadLocal replaces the list with whatever ES2 returns, so a null list is treated as zero
	/// invitations.
	/// </summary>
	public static int GetInvitedCount ()
	{
		if (singleton.invitedCodes == null) {
			return 0;
		}
		return singleton.invitedCodes.Count;
	}

	/// <summary>
	/// Copies the four record fields into the public fields; with no record it returns before
	/// touching the fields, listeners or storage.
	/// </summary>
	void UpdateObjectFromServer ()
	{
		Debug.Log ("UpdateObjectFromServer START");
		if (inviteDataObj == null) {
			return;
		}
		uid = inviteDataObj.Get<string> ("uniqueid");
		inviteCode = inviteDataObj.Get<string> ("invitecode");
		inviteeCode = inviteDataObj.Get<string> ("inviteecode");
		
		// Parse hands the list back as IList<object>, so each element is cast to string; the
		// existing list is cleared and refilled in place instead of being replaced.
		IList<object> tempInvitedCodeList = inviteDataObj.Get<IList<object>> ("invitedcodes");
		invitedCodes.Clear ();
		for (int i = 0; i < tempInvitedCodeList.Count; i++) {
			invitedCodes.Add ((string)tempInvitedCodeList [i]);
		}

		Debug.Log ("UpdateObjectFromServer DONE: " + invitedCodes.Count);

		// Listeners run after the fields are set but before the local save.
		if (onInviteDataUpdated != null) {
			Debug.Log ("UpdateObjectFromServer DONE 2");
			onInviteDataUpdated ();
		}
		FPProgressManager.UpdateGroupStatus ();
		SaveLocal ();

	}

	/// <summary>
	/// Only the "uniqueid" key is checked; if it exists, the other three keys are loaded as well,
	/// and if it does not, every field keeps its current value.
	/// </summary>
	void LoadLocal ()
	{
		if (!ES2.Exists ("uniqueid")) {
			return;
		}
		uid = ES2.Load<string> ("uniqueid");
		inviteCode = ES2.Load<string> ("invitecode");
		invitedCodes = ES2.LoadList<string> ("invitedcodes");
		inviteeCode = ES2.Load<string> ("inviteecode");
		SavePersistentInviteCode (inviteCode);
	}

	/// <summary>
	/// Writes the same four keys that LoadLocal reads back.
	/// </summary>
	void SaveLocal ()
	{
		ES2.Save (uid, "uniqueid");
		ES2.Save (inviteCode, "invitecode");
		ES2.Save (invitedCodes, "invitedcodes");
		ES2.Save (inviteeCode, "inviteecode");
		SavePersistentInviteCode (inviteCode);
	}

	#region STATE MACHINE
	private enum InviteState
	{
		Idle,
		CheckLocalData_Start,
		CheckLocalData_Update,
		CheckLocalData_Done,
		FetchInviteCodeInCloud_Start,
		FetchInviteCodeInCloud_Update,
		FetchInviteCodeInCloud_Done,
		SubmitNewInviteCode_Start,
		SubmitNewInviteCode_Update,
		SubmitNewInviteCode_Done,
		UpdateLatestFromCloud_Start,
		UpdateLatestFromCloud_Update,
		UpdateLatestFromCloud_Done,
		SubmitInviteeCode_Start,
		SubmitInviteeCode_Update,
		SubmitInviteeCode_Done,

	}

	/// <summary>
	/// Changed only by Update and by the last lines of each coroutine, which is how a running
	/// coroutine ends its _Update wait.
	/// </summary>
	private InviteState currentState;
	private bool localDataExist = false;
	private int currRequestCount = 0;
	private FetchInviteCodeResult fetchInviteResult;
	private FetchInviteCodeResult updateInviteDataResult;
	public bool shouldSubmitInviteeCode = false;
	public bool shouldTryFetchInviteCode = false;
	private SubmitInviteeResult submitInviteeResult;
	private SubmitInviteCodeResult submitInviteCodeResult;
	/// <summary>
	/// LoadLocal runs first, so a uid stored on an earlier run lets Idle skip CheckLocalData and go
	/// straight to the other branches.
	/// </summary>
	void Start ()
	{
		LoadLocal ();
		www = new WWW ("www.google.com");
		StartCoroutine (checkConnection ());
		currentState = InviteState.Idle;
		Debug.Log ("Invite dat start");
	}

	/// <summary>
	/// A stored code counts only if it has exactly codeTruncateLength characters: a 7-character
	/// code leads to a refresh by code, while a missing or 6-character code leads to a fresh fetch
	/// by device id. The state is set before the first yield, so it is already _Done by the time
	/// StartCoroutine returns.
	/// </summary>
	private IEnumerator CheckLocalData ()
	{
		LoadLocal ();
		if (!string.IsNullOrEmpty (inviteCode) && inviteCode.Length == codeTruncateLength) {
			localDataExist = true;
		} else {
			localDataExist = false;
		}

		currentState = InviteState.CheckLocalData_Done;
		yield return null;
	}

	void Update ()
	{
		// Makes at most one transition per frame; the _Update cases are pure waits.
		switch (currentState) {
		// Priority: an explicit fetch request first, then the first-time local check while uid is
		// empty, then a pending invitee submit, then an automatic refresh while no record is held
		// and the device is online. An invitee submit waits until uid has been set.
		case InviteState.Idle:
			if (shouldTryFetchInviteCode) {
				currentState = InviteState.FetchInviteCodeInCloud_Start;
				shouldTryFetchInviteCode = false;
			} else if (string.IsNullOrEmpty (uid)) {
				currentState = InviteState.CheckLocalData_Start;
			} else if (shouldSubmitInviteeCode) {
				currentState = InviteState.SubmitInviteeCode_Start;
				shouldSubmitInviteeCode = false;
				currRequestCount += 1;
			} else if (inviteDataObj == null && hasInternet) {
				// Breaking here leaves the state at Idle, so once the limit is passed no further
				// automatic refresh is started.
				if (currRequestCount > maxRequest) {
					break;
				}
				currentState = InviteState.UpdateLatestFromCloud_Start;
				currRequestCount += 1;
			}
			break;
		case InviteState.CheckLocalData_Start:
			Debug.Log ("Checking Local Data... ");
			currentState = InviteState.CheckLocalData_Update;
			StartCoroutine (CheckLocalData ());
			break;
		case InviteState.CheckLocalData_Update:
			break;
		// A valid local code is refreshed by code; otherwise the device id becomes the uid and the
		// record is looked up by that id.
		case InviteState.CheckLocalData_Done:
			if (localDataExist) {
				Debug.Log ("local data exist");
				currentState = InviteState.UpdateLatestFromCloud_Start;
			} else {
				Debug.Log ("local data dont exist");
				uid = GetUniqueDeviceId ();
				currentState = InviteState.FetchInviteCodeInCloud_Start;
			}
			break;
		case InviteState.FetchInviteCodeInCloud_Start:
			Debug.Log ("Fetch invite code in cloud start");
			currentRetry = 0;
			currentState = InviteState.FetchInviteCodeInCloud_Update;
			StartCoroutine (FetchInviteCodeFromServer ());
			break;
		case InviteState.FetchInviteCodeInCloud_Update:
			break;
		case InviteState.FetchInviteCodeInCloud_Done:
			// Listeners are notified on every completed attempt, including those that are followed
			// by a retry.
			if (onFetchInviteCodeDone != null) {
				onFetchInviteCodeDone ();
			}
			//CODE FETCH: SUCCESS, NOT FOUND, CONNECTION FAIL, UNKNOWN ERROR;
			switch (fetchInviteResult) {
			// No record exists for this device yet, so one is created with a newly generated code.
			case FetchInviteCodeResult.NotFound:
				Debug.Log ("Fetch invite code NOT FOUND");
				currentState = InviteState.SubmitNewInviteCode_Start;
				break;
			case FetchInviteCodeResult.Success:
				Debug.Log ("Fetch invite code SUCCESS");
				currentState = InviteState.Idle;
				break;
			case FetchInviteCodeResult.ConnectionFail:
				// Retries move straight to _Update, bypassing _Start, so currentRetry is not reset
				// and the retry limit holds.
				if (currentRetry < maxRetry) {
					Debug.Log ("Fetch invite code Fail - retring...");
					currentRetry += 1;
					currentState = InviteState.FetchInviteCodeInCloud_Update;
					StartCoroutine (FetchInviteCodeFromServer ());
				} else {
					Debug.Log ("Fetch invite code Fail - give up...");
					currentState = InviteState.Idle;
					// Set only when fetching gives up; the create and refresh flows return to Idle
					// without setting it.
					cannotConnect = true;

				}
				break;
			case FetchInviteCodeResult.UnknownError:
				if (currentRetry < maxRetry) {
					Debug.Log ("Fetch invite code Fail - retring...");
					currentRetry += 1;
					currentState = InviteState.FetchInviteCodeInCloud_Update;
					StartCoroutine (FetchInviteCodeFromServer ());
				} else {
					Debug.Log ("Fetch invite code Fail - give up...");
					currentState = InviteState.Idle;
					cannotConnect = true;
				}
				break;
			}
			break;
		case InviteState.SubmitNewInviteCode_Start:
			Debug.Log ("Submit invite code START");
			currentRetry = 0;
			currentState = InviteState.SubmitNewInviteCode_Update;
			StartCoroutine (SubmitNewInviteCodeToServer ());
			break;
		case InviteState.SubmitNewInviteCode_Update:
			break;
		case InviteState.SubmitNewInviteCode_Done:
			//SUBMIT: CONNECTION FAIL, UNKNOWN ERROR, NOT UNIQUE, SUCCESS;
			if (submitInviteCodeResult == SubmitInviteCodeResult.ConnectionFail || submitInviteCodeResult == SubmitInviteCodeResult.UnknownError || submitInviteCodeResult == SubmitInviteCodeResult.NotUnique) {
				if (currentRetry < maxRetry) {
					Debug.Log ("Submit invite code fail - retring");
					currentRetry += 1;
					currentState = InviteState.SubmitNewInviteCode_Update;
					StartCoroutine (SubmitNewInviteCodeToServer ());
				} else {
					Debug.Log ("Submit invite code fail - giving up");
					currentState = InviteState.Idle;
				}
			} else {
				Debug.Log ("Submit invite code success");
				currentState = InviteState.Idle;
			}
			break;
		case InviteState.UpdateLatestFromCloud_Start:
			Debug.Log ("Update lates from cloud START");
			currentRetry = 0;
			currentState = InviteState.UpdateLatestFromCloud_Update;
			StartCoroutine (UpdateInviteDataFromCloud ());
			break;
		case InviteState.UpdateLatestFromCloud_Update:
			break;
		case InviteState.UpdateLatestFromCloud_Done:
			//UPDATE FROM CLOUD: CONNECTION FAIL, UNKNOWN ERROR, NOT FOUND, SUCCESS;
			if (updateInviteDataResult == FetchInviteCodeResult.Success) {
				Debug.Log ("Update lates from cloud SUCCESS");
				currentState = InviteState.Idle;
			} else {
				if (currentRetry < maxRetry) {
					Debug.Log ("Update lates from cloud FAIl - retring");
					currentRetry += 1;
					currentState = InviteState.UpdateLatestFromCloud_Update;
					StartCoroutine (UpdateInviteDataFromCloud ());
				} else {
					Debug.Log ("Update lates from cloud FAIl- giving up");
					currentState = InviteState.Idle;
				}
			}
			break;
		case InviteState.SubmitInviteeCode_Start:
			currentState = InviteState.SubmitInviteeCode_Update;
			StartCoroutine (SubmitInviteeCode ());
			break;
		case InviteState.SubmitInviteeCode_Update:
			break;
		case InviteState.SubmitInviteeCode_Done:
			// Both outcomes return to Idle; the result only matters to the listener, which gets it
			// below.
			if (submitInviteeResult == SubmitInviteeResult.Success) {
				currentState = InviteState.Idle;
			} else {
				currentState = InviteState.Idle;
			}
			if (onSubmitInviteeCodeDone != null) {
				onSubmitInviteeCodeDone (submitInviteeResult);
			}
			break;
		}
	}

	/// <summary>
	/// Looks up the record by uid, and by code instead when a persistent code is available;
	/// GetPersistentInviteCode returns an empty string, so the uid query is used.
	/// </summary>
	private IEnumerator FetchInviteCodeFromServer ()
	{
		// CALLED BY: UPDATE - FETCH INVITECODE START
		// MODIFY: FETCH_INVITECODE_RESULT
		fetchInviteResult = FetchInviteCodeResult.None;
		bool useinvitecodequery = false;
		string keychainInviteCode = GetPersistentInviteCode ();
		if (!string.IsNullOrEmpty (keychainInviteCode)) {
			useinvitecodequery = true;
			Debug.Log ("Has keychain data, useing invite code");
		}
		var query = ParseObject.GetQuery ("InviteData")
                    .WhereEqualTo ("uniqueid", uid); //PRIMARY KEY
		if (useinvitecodequery) {
			Debug.Log ("Has keychain data, useing invite code");
			query = ParseObject.GetQuery ("InviteData")
            .WhereEqualTo ("invitecode", keychainInviteCode);
		}
		var queryTask = query.FirstAsync ();
		// FirstAsync runs off the main thread; polling once per frame keeps Unity calls on the
		// main thread.
		while (!queryTask.IsCompleted)
			yield return null;

		if (queryTask.IsCanceled) {
			//INTERUPTED
			fetchInviteResult = FetchInviteCodeResult.ConnectionFail;
		} else if (queryTask.IsFaulted) {
			// Every branch breaks, so only the first inner exception decides the result.
			foreach (var e in queryTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				if (parseException.Code == ParseException.ErrorCode.ObjectNotFound) {
					fetchInviteResult = FetchInviteCodeResult.NotFound;
					break;
				} else {
					if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
						fetchInviteResult = FetchInviteCodeResult.ConnectionFail;
						break;
					} else {
						fetchInviteResult = FetchInviteCodeResult.UnknownError;
						break;
					}
				}
			}
		} else {
			// QUERY: SUCCESS
			inviteDataObj = queryTask.Result; //DOWNLOAD FROM CLOUD
			UpdateObjectFromServer ();
			fetchInviteResult = FetchInviteCodeResult.Success;
		}
		// Setting the _Done state last is what releases Update from its _Update wait.
		currentState = InviteState.FetchInviteCodeInCloud_Done; //lol hard coded
	}

	/// <summary>
	/// Looks the record up by the loaded invite code rather than by uid, so it relies on the code
	/// from LoadLocal or an earlier fetch.
	/// </summary>
	private IEnumerator UpdateInviteDataFromCloud ()
	{
		// CALLED BY: UPDATE - UPDATE INVITEDATA START
		// MODIFY: UPDATE_INVITECODE_RESULT
		updateInviteDataResult = FetchInviteCodeResult.None;
		var query = ParseObject.GetQuery ("InviteData")
                    .WhereEqualTo ("invitecode", inviteCode); //PRIMARY KEY
		var queryTask = query.FirstAsync ();
		while (!queryTask.IsCompleted)
			yield return null;

		if (queryTask.IsCanceled) {
			//INTERUPTED
			updateInviteDataResult = FetchInviteCodeResult.ConnectionFail;
		} else if (queryTask.IsFaulted) {
			foreach (var e in queryTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				if (parseException.Code == ParseException.ErrorCode.ObjectNotFound) {
					updateInviteDataResult = FetchInviteCodeResult.NotFound;
					break;
				} else {
					if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
						updateInviteDataResult = FetchInviteCodeResult.ConnectionFail;
						break;
					} else {
						updateInviteDataResult = FetchInviteCodeResult.UnknownError;
						break;
					}
				}
			}
		} else {
			inviteDataObj = queryTask.Result; //DOWNLOAD FROM CLOUD
			UpdateObjectFromServer ();
			updateInviteDataResult = FetchInviteCodeResult.Success;
		}
		currentState = InviteState.UpdateLatestFromCloud_Done; //lol hard coded
	}

	/// <summary>
	/// Only raises a flag; Idle picks it up on a later frame once uid is set.
	/// </summary>
	public static void TrySubmitInviteeCode ()
	{
		singleton.shouldSubmitInviteeCode = true;
	}

	public static void TryFetchInviteCode ()
	{
		singleton.shouldTryFetchInviteCode = true;
	}

	/// <summary>
	/// Three steps, each ending the coroutine on failure: find the friend's record by code, add our
	/// code to its invitedcodes and save it, then write the friend's code into our own inviteecode
	/// and save that. If only the last save fails, the friend's list already holds our code.
	/// </summary>
	private IEnumerator SubmitInviteeCode ()
	{
		Debug.Log ("SubmitInviteeCode 1");
		// CALLED BY: UPDATE - SUBMIT INVITEECODE START (FROM SCREEN SUBMIT INVITECODE)
		// MODIFY: SUBMIT_INVITEE_RESULT
		if (string.IsNullOrEmpty (inviteCodeToSubmit)) {
			submitInviteeResult = SubmitInviteeResult.IncorrectCode;
			currentState = InviteState.SubmitInviteeCode_Done;
			yield break;
		}

		// Rejects the player's own code, so no one can list themselves as their own inviter.
		if (inviteCodeToSubmit.Equals (inviteCode)) {
			submitInviteeResult = SubmitInviteeResult.IncorrectCode;
			currentState = InviteState.SubmitInviteeCode_Done;
			yield break;
		}

		// The player's own record is needed to save the friend's code on it.
		if (inviteDataObj == null) {
			submitInviteeResult = SubmitInviteeResult.ConnectionFail;
			currentState = InviteState.SubmitInviteeCode_Done;
			yield break;
		}

		var query = ParseObject.GetQuery ("InviteData")
                    .WhereEqualTo ("invitecode", inviteCodeToSubmit); //PRIMARY KEY
		var queryTask = query.FirstAsync ();
		while (!queryTask.IsCompleted)
			yield return null;

		ParseObject inviteCodeObject = null; 
		// Starts as null and is filled only on success; the check below ends the coroutine before
		// it is used otherwise.
		if (queryTask.IsCanceled) {
			//INTERUPTED
			submitInviteeResult = SubmitInviteeResult.UnknownError;
		} else if (queryTask.IsFaulted) {
			// Checked in this order: connection failure, then not found, then any message
			// containing "offline" is still treated as a connection failure.
			foreach (var e in queryTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				Debug.Log ("Error message " + parseException.Message);
				Debug.Log ("Error code: " + parseException.Code);
				if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
					break;
				}
				if (parseException.Code == ParseException.ErrorCode.ObjectNotFound) {
					submitInviteeResult = SubmitInviteeResult.NotFound;
					break;
				}
				if (parseException.Message.Contains ("offline")) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
				} else {
					submitInviteeResult = SubmitInviteeResult.UnknownError;
				}
				break;

			}
		} else {
			// QUERY: SUCCESS
			submitInviteeResult = SubmitInviteeResult.Success;
			inviteCodeObject = queryTask.Result; //DOWNLOAD FROM CLOUD
		}

		if (submitInviteeResult != SubmitInviteeResult.Success) {
			currentState = InviteState.SubmitInviteeCode_Done;
			yield break;
		}

		// AddUniqueToList adds the value only when the list does not already hold it, so
		// submitting the same code twice does not add a duplicate.
		inviteCodeObject.AddUniqueToList ("invitedcodes", inviteCode);
		var saveTask = inviteCodeObject.SaveAsync ();
		while (!saveTask.IsCompleted)
			yield return null;
		if (saveTask.IsCanceled) {
			//INTERUPTED
			submitInviteeResult = SubmitInviteeResult.UnknownError;
		} else if (saveTask.IsFaulted) {
			foreach (var e in saveTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				Debug.Log ("Error message " + parseException.Message);
				Debug.Log ("Error code: " + parseException.Code);
				if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
					break;
				}
				if (parseException.Code == ParseException.ErrorCode.ObjectNotFound) {
					submitInviteeResult = SubmitInviteeResult.NotFound;
					break;
				}

				if (parseException.Message.Contains ("offline")) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
				} else {
					submitInviteeResult = SubmitInviteeResult.UnknownError;
				}
				break;
			}
		} else {
			submitInviteeResult = SubmitInviteeResult.Success;
		}


		if (submitInviteeResult != SubmitInviteeResult.Success) {
			currentState = InviteState.SubmitInviteeCode_Done;
			yield break;
		}

		// Only reached after the friend's record was saved, so our own record is marked only when
		// the friend's list already names us.
		inviteDataObj ["inviteecode"] = inviteCodeToSubmit;
		var updateTask = inviteDataObj.SaveAsync ();
		while (!updateTask.IsCompleted)
			yield return null;
		if (updateTask.IsCanceled) {
			//INTERUPTED
			submitInviteeResult = SubmitInviteeResult.UnknownError;
		} else if (updateTask.IsFaulted) {
			foreach (var e in updateTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				Debug.Log ("Error message " + parseException.Message);
				Debug.Log ("Error code: " + parseException.Code);
				if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
					break;
				}
				if (parseException.Code == ParseException.ErrorCode.ObjectNotFound) {
					submitInviteeResult = SubmitInviteeResult.NotFound;
					break;
				}
				if (parseException.Message.Contains ("offline")) {
					submitInviteeResult = SubmitInviteeResult.ConnectionFail;
				} else {
					submitInviteeResult = SubmitInviteeResult.UnknownError;
				}
				break;

			}
		} else {
			submitInviteeResult = SubmitInviteeResult.Success;
			// Copies the saved record back into the fields and local store, so HasInviteeCode is
			// true before the listener runs.
			UpdateObjectFromServer ();
		}
		currentState = InviteState.SubmitInviteeCode_Done;

	}

	/// <summary>
	/// Replaces inviteDataObj with a new record that carries the current local invited and invitee
	/// codes; the server decides whether the generated code is accepted.
	/// </summary>
	private IEnumerator SubmitNewInviteCodeToServer ()
	{
		// CALLED BY: UPDATE - SUBMIT INVITECODE START (ONLY WHEN FETCH INVITECODE RESULT == NOT_FOUND!!)
		// MODIFY: SUBMIT_INVITECODE_RESULT
		submitInviteCodeResult = SubmitInviteCodeResult.None;

		inviteDataObj = new ParseObject ("InviteData");
		inviteDataObj ["invitecode"] = GenerateUniqueInviteCode ();
		inviteDataObj ["uniqueid"] = uid;
		inviteDataObj ["invitedcodes"] = invitedCodes;
		inviteDataObj ["inviteecode"] = inviteeCode;
		var saveTask = inviteDataObj.SaveAsync ();
		while (!saveTask.IsCompleted)
			yield return null;
		if (saveTask.IsCanceled) {
			//INTERUPTED
			submitInviteCodeResult = SubmitInviteCodeResult.UnknownError;
		} else if (saveTask.IsFaulted) {
			// This loop breaks only on the first two checks; on the "offline" or unknown branch it
			// goes on to the next inner exception, which can change the result.
			foreach (var e in saveTask.Exception.InnerExceptions) {
				ParseException parseException = (ParseException)e;
				Debug.Log ("Error message " + parseException.Message);
				Debug.Log ("Error code: " + parseException.Code);
				if (parseException.Code == ParseException.ErrorCode.ConnectionFailed) {
					submitInviteCodeResult = SubmitInviteCodeResult.ConnectionFail;
					break;
				}
				if ((int)parseException.Code == 202) { //NOT UNIQUE
					submitInviteCodeResult = SubmitInviteCodeResult.NotUnique;
					break;
				}
				if (parseException.Message.Contains ("offline")) {
					submitInviteCodeResult = SubmitInviteCodeResult.ConnectionFail;
				} else {
					submitInviteCodeResult = SubmitInviteCodeResult.UnknownError;
				}

			}
		} else {
			// Reading back the fields from the just-saved record puts the new code into inviteCode
			// and the local store.
			UpdateObjectFromServer ();
			submitInviteCodeResult = SubmitInviteCodeResult.Success;
		}
		currentState = InviteState.SubmitNewInviteCode_Done;
		yield return null;
	}

	#endregion

	public void SetupInstance ()
	{

	}

	public static void Setup ()
	{
		Debug.Log ("Setup");
		singleton.SetupInstance ();
		// Also caps the game at 50 frames per second.
		Application.targetFrameRate = 50;
	}

	#region INVITE CODE
	/// <summary>
	/// Builds a short code from the uid plus the seconds elapsed since a fixed instant, hashes that
	/// string with SHA-1, converts the hex digest to base 36 and truncates it to
	/// codeTruncateLength. Because the seconds keep a fraction, two calls almost never hash the
	/// same input, which is what gives a NotUnique retry a different code.
	/// </summary>
	private string GenerateUniqueInviteCode ()
	{
		if (string.IsNullOrEmpty (uid)) {
			// Ensures a code is never built from an empty uid.
			uid = GetUniqueDeviceId ();
		}
		Debug.Log ("\n\n------ Invite Code Generation START-------");
		DateTime timestamp = new DateTime (1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		double seconds = (DateTime.UtcNow - timestamp).TotalSeconds;

		string uniqueDeviceID = uid + seconds;

		Debug.Log ("uniqueDeviceID: " + uniqueDeviceID);
		string sha1Hash = FPCommonUtil.SHA1 (uniqueDeviceID);

		Debug.Log ("inviteCode: " + sha1Hash);
		string convertBase = FPCommonUtil.BaseConvert (sha1Hash, 16, 36);
		Debug.Log ("base36: " + convertBase);
		string inviteCodeFromSha = convertBase.Truncate (codeTruncateLength);
		Debug.Log ("inviteCode: " + inviteCodeFromSha);
		Debug.Log ("------ Invite Code Generation ENDED-------\n\n\n");
		return inviteCodeFromSha;
	}

	private string GetUniqueDeviceId ()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	#endregion

	#region NETWORK
	/// <summary>
	/// Runs for the life of the object, checking every 60 seconds while a network is reachable and
	/// every 5 seconds while it is not. Reachability shows only that a network path exists, not
	/// that the server answers.
	/// </summary>
	IEnumerator checkConnection ()
	{
		while (true) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				hasInternet = true;
				print ("connected to internet");
				yield return new WaitForSeconds (60); //wait x seconds before testing Connection again if connected
			} else {
				hasInternet = false;
				print ("faild to connect to internet, trying after 2 seconds.");
				yield return new WaitForSeconds (5);
			}
		}
	}
	#endregion

	#region KEYCHAIN
	/// <summary>
	/// Returns an empty string, so FetchInviteCodeFromServer always queries by uid.
	/// </summary>
	private string GetPersistentInviteCode ()
	{
		return string.Empty;
	}

	/// <summary>
	/// Has no body, so the calls in LoadLocal and SaveLocal store nothing.
	/// </summary>
	private void SavePersistentInviteCode (string text)
	{
	}
	#endregion
}
