/*
 * Shows one level pack on the pack-selection screen. Once FPProgressManager reports ready,
 * UpdateDisplay switches on exactly one child group, chosen either by the secret-pack rule or by
 * the group's status, and fills in the star counters and invite sprites. Show and Hide use the
 * same rule to pick a button set: Show turns off isKinematic on its Rigidbody2D so physics moves
 * it, and Hide pushes it upward with a force. Start caches groupData and the button bodies, so it
 * must run before Show, Hide or Unlock. Unlock plays a white flash, marks the unlock animation
 * done and brings in the play button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;

public class FPPackDisplay : MonoBehaviour
{
	/// <summary>
	/// Index into FPSceneManager.GetGroupDatas(), read once in Start; an out-of-range value makes
	/// the list indexer throw.
	/// </summary>
	public int groupId;
	private FPGroupData groupData;
	/// <summary>
	/// When true, the group status is ignored and the pack counts as unlocked only if an invitee
	/// code exists or the user is premium.
	/// </summary>
	public bool isSecretPack;

	public List<tk2dSprite> spriteEmpty = new List<tk2dSprite>();
	/// <summary>
	/// Indexed by invite number: the first n sprites are made opaque for n counted invites, and all
	/// the rest are made transparent.
	/// </summary>
	public List<tk2dSprite> spriteFilled = new List<tk2dSprite>();

	public tk2dTextMesh textStarsEarned;
	public tk2dTextMesh textStarsRequired;

	public Transform btnPlay;
	public Transform btnInvite;
	public Transform btnUpgrade;
	public Transform btnEnterInvite;
	public Transform btnUnlock;

	public Transform groupLockedInvite;
	public Transform groupLockedStars;
	public Transform groupLockedSecret;
	public Transform groupUnlocked;
	/// <summary>
	/// Optional; ActivateGroup null-checks it before deactivating it.
	/// </summary>
	public Transform groupUnlockedAnimating;

	/// <summary>
	/// Filled in Start; the bodies for btnPlay, btnEnterInvite and btnUnlock stay null when their
	/// transforms are not assigned.
	/// </summary>
	private Rigidbody2D btnPlayBody;
	private Rigidbody2D btnInviteBody;
	private Rigidbody2D btnUpgradeBody;
	private Rigidbody2D btnEnterInviteBody;
	private Rigidbody2D btnUnlockBody;

	/// <summary>
	/// Set after the first UpdateDisplay; FPPacksDisplayTouchControl polls this flag before its
	/// first swipe.
	/// </summary>
	public bool isReady;
	
	/// <summary>
	/// Baseline subtracted from the global invite count, e.g. 5 invites with a baseline of 3 fill 2
	/// sprites.
	/// </summary>
	public int startInviteCount;

	public tk2dSprite whiteOverlay;
	/// <summary>
	/// Seconds for each half of the white flash in UnlockAnimation.
	/// </summary>
	private float animateDuration = 0.45f;

	public FPPackDisplay () {

	}

	public void Awake() {
		// Paired with the removal in OnDestroy so the singleton's event keeps no reference to a
		// destroyed display.
		FPInviteData.singleton.onInviteDataUpdated += this.OnInviteDataUpdated;
	}

	void OnDestroy() {
		FPInviteData.singleton.onInviteDataUpdated -= this.OnInviteDataUpdated;
	}

	void Start ()
	{
		// groupData is private and assigned only here, so it is fetched once per instance.
		if (groupData == null) {
			groupData = FPSceneManager.GetGroupDatas()[groupId];
		}
		
		if (btnPlay != null) {
			btnPlayBody = btnPlay.GetComponent<Rigidbody2D>();
		}
		
		// btnInvite and btnUpgrade are required; unlike the other buttons they have no null check.
		btnInviteBody = btnInvite.GetComponent<Rigidbody2D>();
		btnUpgradeBody = btnUpgrade.GetComponent<Rigidbody2D>();
		
		if (btnEnterInvite != null) {
			btnEnterInviteBody = btnEnterInvite.GetComponent<Rigidbody2D>();
		}
		
		if (btnUnlock != null) {
			btnUnlockBody = btnUnlock.GetComponent<Rigidbody2D>();
		}
	}

	void Update ()
	{
		// Polled every frame until the progress manager is ready, so the first display uses the
		// final star totals and group statuses.
		if (!isReady) {
			if (FPProgressManager.singleton.isReady) {
				UpdateDisplay();
				isReady = true;
            }
		}
	}
	
	public void OnInviteDataUpdated() {
	}

	void UpdateDisplay() {	
		ActivateGroup();
	
		int numMax = groupData.StarsTotalCanEarn();
		int numNow = groupData.GetTotalStars();

		// Shows this group's stars as earned/possible, e.g. "7/12".
		textStarsEarned.text = string.Empty + numNow + "/" + numMax;
		
		// The required counter compares stars earned across all groups with this group's
		// threshold, not this group's own stars.
		int numTotalEarned = FPProgressManager.GetTotalStarsEarned();
		int numRequired = groupData.numberOfStarsRequired;
		textStarsRequired.text = string.Empty + numTotalEarned + "/" + numRequired;
		
		int invitedCount = FPInviteData.GetInvitedCount();
		invitedCount -= startInviteCount;
		
		// Clears every filled sprite first, so a lower invite count leaves no stale opaque sprites
		// behind.
		for (int i = 0; i < spriteFilled.Count; i++) {
			tk2dSprite spr = spriteFilled[i];
			Color tempColor = spr.color;
            tempColor.a = 0;
            spr.color = tempColor;
		}
		
		// Invites beyond the number of sprites are skipped, and a negative count (baseline above
		// the total) fills none.
		for (int i = 0; i < invitedCount; i++) {
			if (i >= spriteFilled.Count) {
				continue;
			}
			
			tk2dSprite spr = spriteFilled[i];
			Color tempColor = spr.color;
            tempColor.a = 1;
            spr.color = tempColor;
        }
    }
	
	/// <summary>
	/// Deactivates the star, invite and unlocked groups, then activates the single group that
	/// matches the pack's state.
	/// </summary>
	void ActivateGroup() {
		groupLockedStars.gameObject.SetActive(false);
		groupLockedInvite.gameObject.SetActive(false);
		groupUnlocked.gameObject.SetActive(false);
		
		if (groupUnlockedAnimating != null) {
			groupUnlockedAnimating.gameObject.SetActive(false);
		}
		
		// Secret packs return early, so groupLockedStars and groupLockedInvite stay inactive for
		// them.
		if (isSecretPack) {
			if (FPInviteData.HasInviteeCode() || FPProgressManager.singleton.isPremiumUser) {
				groupUnlocked.gameObject.SetActive(true);
				groupLockedSecret.gameObject.SetActive(false);
			} else {
				groupLockedSecret.gameObject.SetActive(true);
			}
			
			return;
		}
	
		// Locked_Stars_Invite is treated the same as Locked_Stars.
		if (groupData.status == FPGroupData.FPGroupStatus.Locked_Stars_Invite || groupData.status == FPGroupData.FPGroupStatus.Locked_Stars) {
			groupLockedStars.gameObject.SetActive(true);
		} else if (groupData.status == FPGroupData.FPGroupStatus.Locked_Invite) {
			groupLockedInvite.gameObject.SetActive(true);
		} else if (groupData.status == FPGroupData.FPGroupStatus.Unlocked_Invite_Animate) {
			groupUnlockedAnimating.gameObject.SetActive(true);
		} else {
			groupUnlocked.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Refreshes the display, then releases the button set that matches the same state test
	/// ActivateGroup uses.
	/// </summary>
	public void Show() {
		UpdateDisplay();
		
		if (isSecretPack) {
			if (FPInviteData.HasInviteeCode() || FPProgressManager.singleton.isPremiumUser) {
				ShowPlay();
			} else {
				ShowLockedSecret();
			}
			
			return;
		}
		
		if (groupData.status == FPGroupData.FPGroupStatus.Locked_Stars_Invite || groupData.status == FPGroupData.FPGroupStatus.Locked_Stars) {
			ShowLockedStars();
		} else if (groupData.status == FPGroupData.FPGroupStatus.Locked_Invite) {
			ShowLockedInvite();
		} else if (groupData.status == FPGroupData.FPGroupStatus.Unlocked_Invite_Animate) {
			ShowUnlockedAnimate();
		} else {
			ShowPlay();
		}
	}
	
	/// <summary>
	/// Mirrors Show; the state is read again at call time to pick which buttons to push away.
	/// </summary>
	public void Hide() {
		if (isSecretPack) {
			if (FPInviteData.HasInviteeCode() || FPProgressManager.singleton.isPremiumUser) {
				HidePlay();
			} else {
				HideLockedSecret();
			}
			
			return;
		}
	
		if (groupData.status == FPGroupData.FPGroupStatus.Locked_Stars_Invite || groupData.status == FPGroupData.FPGroupStatus.Locked_Stars) {
			HideLockedStars();
		} else if (groupData.status == FPGroupData.FPGroupStatus.Locked_Invite) {
			HideLockedInvite();
		} else if (groupData.status == FPGroupData.FPGroupStatus.Unlocked_Invite_Animate) {
			HideUnlockedAnimate();
		} else {
			HidePlay();
		}
	}

	/// <summary>
	/// Releasing kinematic mode hands the button body over to the physics simulation.
	/// </summary>
	void ShowPlay() {
		btnPlayBody.isKinematic = false;
	}
	
	void ShowLockedStars() {
	
	}
	
	void ShowLockedInvite() {
		btnInviteBody.isKinematic = false;
		btnUpgradeBody.isKinematic = false;
	}
	
	void ShowLockedSecret() {
		btnEnterInviteBody.isKinematic = false;
	}
	
	void ShowUnlockedAnimate() {
		btnUnlockBody.isKinematic = false;
	}
	
	/// <summary>
	/// A single upward impulse-like push of (0, 1800); the body stays non-kinematic afterwards.
	/// </summary>
	void HidePlay() {
		btnPlayBody.AddForce(new Vector2(0, 1800));
	}
	
	void HideLockedStars() {
		
	}
	
	void HideLockedInvite() {
		btnInviteBody.AddForce(new Vector2(0, 1800));
		btnUpgradeBody.AddForce(new Vector2(0, 1800));
	}
	
	void HideLockedSecret() {
		btnEnterInviteBody.AddForce(new Vector2(0, 1800));
	}
	
	void HideUnlockedAnimate() {
		btnUnlockBody.AddForce(new Vector2(0, 1800));
	}
	
	/// <summary>
	/// Does nothing unless the group is in Unlocked_Invite_Animate, the only state that has an
	/// unlock button.
	/// </summary>
	public void Unlock() {
		if (groupData.status != FPGroupData.FPGroupStatus.Unlocked_Invite_Animate) {
			return;
		}
		
		StartCoroutine(UnlockAnimation());
	}
	
	/// <summary>
	/// Fades the overlay to opaque over 0.45 s while pushing the unlock button away, waits 0.43 s,
	/// then starts the fade back to clear and switches the pack to its unlocked layout while the
	/// screen is white.
	/// </summary>
	IEnumerator UnlockAnimation() {
		Color color = whiteOverlay.color;
		color.a = 1;
		HOTween.To(whiteOverlay, animateDuration, "color", color, false, EaseType.Linear, 0f);
		HideUnlockedAnimate();
		
		// 0.45 - 0.02 = 0.43 s, so the fade-out is started just before the fade-in finishes.
		yield return new WaitForSeconds(animateDuration - 0.02f);
		
		color.a = 0;
		HOTween.To(whiteOverlay, animateDuration, "color", color, false, EaseType.Linear, 0f);
		
		// Runs before UpdateDisplay so ActivateGroup reads the status this call leaves, then the
		// play button is released.
		groupData.SetUnlockAnimateCompleted();
		UpdateDisplay();
		ShowPlay();
		yield return null;
	}
}
