/*
 * Shows the count from FPInviteData.GetInvitedCount in a text mesh, setting it once in Start and
 * again each time FPInviteData raises onInviteDataUpdated.
 */
using UnityEngine;
using Holoville.HOTween;


public class FPCardDisplayInviteTracker : FPCardDisplay {
	public tk2dTextMesh textInviteCount;

	// Use this for initialization
	void Start () {
		UpdateDisplay();
		Debug.Log("my tracke show");
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}

	public override void Show () {
		base.Show();
	}

	public override void Hide () {
		base.Hide();
	}

	public override void Awake () {
		base.Awake();

		// The handler is added in Awake and removed in OnDestroy, so a destroyed card stops
		// receiving the event.
		FPInviteData.singleton.onInviteDataUpdated += OnInviteDataUpdated;
	}

	void OnDestroy()
	{
		FPInviteData.singleton.onInviteDataUpdated -= OnInviteDataUpdated;
	}

	public void OnInviteDataUpdated()
	{
		UpdateDisplay();
	}

	void UpdateDisplay()
	{
		int totalInvite = FPInviteData.GetInvitedCount();
		textInviteCount.text = "" + totalInvite;
	}
}
