/*
 * Shows invite progress: one filled sprite per invited friend, and three locks that open at 3, 6
 * and 9 invites. It redraws at Start and whenever FPInviteData raises onInviteDataUpdated, which
 * is subscribed in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPCardDisplayInviteReward : FPCardDisplay
{
	public GameObject objLock1;
	public GameObject objLock2;
	public GameObject objLock3;
	
	public GameObject objLockOpen1;
	public GameObject objLockOpen2;
	public GameObject objLockOpen3;
	
	public List<tk2dSprite> spriteEmpty = new List<tk2dSprite>();
	public List<tk2dSprite> spriteFilled = new List<tk2dSprite>();
	
	void Start()
	{
		UpdateDisplay();
		Debug.Log(" Reward");
	}
	
	// Update method
	public override void Update()
	{
		base.Update();
	}
	
	// Show and hide
	public override void Show()
	{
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
		int inviteCount = FPInviteData.GetInvitedCount();
		// Invites beyond the number of filled sprites are ignored. The sprites are only ever made
		// opaque, never faded again.
		for(int i=0; i<inviteCount && i<spriteFilled.Count; i++)
		{
			tk2dSprite spr = spriteFilled[i];
			Color color = spr.color;
			color.a = 1f;
			spr.color = color;
		}
		// Each lock is set one way or the other on every redraw; for example, 7 invites opens the
		// first two locks and keeps the third shut.
		if(inviteCount >= 3)
		{
			objLock1.SetActive(false);
			objLockOpen1.SetActive(true);
		}
		else
		{
			objLock1.SetActive(true);
			objLockOpen1.SetActive(false);
		}
		if(inviteCount >= 6)
		{
			objLock2.SetActive(false);
			objLockOpen2.SetActive(true);
		}
		else
		{
			objLock2.SetActive(true);
			objLockOpen2.SetActive(false);
		}
		if(inviteCount >= 9)
		{
			objLock3.SetActive(false);
			objLockOpen3.SetActive(true);
		}
		else
		{
			objLock3.SetActive(true);
			objLockOpen3.SetActive(false);
		}
	}
}
