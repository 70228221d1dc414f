/*
 * Drives a card that offers to restore an earlier purchase and shows the restore status. Once the
 * progress manager reports ready, Update sets the status from the premium flag. Restore asks the
 * IAP singleton to restore, and its onRestoreDone event, subscribed in Awake and removed in
 * OnDestroy, ends in success or fail. Every change goes through UpdateDisplay, which sets the
 * status text and then hides or shows the card.
 */
using UnityEngine;
using I2.Loc;

public class FPCardDisplayRestorePurchase: FPCardDisplay{
	
	enum RestoreStatus{
		Idle = 0,
		Connecting = 1,
		success = 2,
		fail = 3,
		NotBought = 4
	}
	
	private RestoreStatus restoreStatus;
	
	public tk2dTextMesh statusText;

	void Start () {
		
	}
	
	public override void Update () {
		
			if(!isReady && SingletonMonoBehaviour<FPProgressManager>.singleton.isReady){
				isReady = true;
				
				if(SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser){
					restoreStatus = RestoreStatus.success;
				}
				
				// Passes false so this first readiness check never shows the card by itself.
				UpdateDisplay(false);
			}
			
	}
	
	public override void Show() {
		//only show if not success yet
		if( restoreStatus == RestoreStatus.Connecting || SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser){
			return;
		}
		
		base.Show();
		
	}
	
	public override void Hide() {
		
		base.Hide();
	}

	public override void Awake() {
		base.Awake();
		SingletonMonoBehaviour<FPIAP>.singleton.onRestoreDone += OnRestoreDone;
	}
	
	private void OnDestroy() {
		SingletonMonoBehaviour<FPIAP>.singleton.onRestoreDone -= OnRestoreDone;
	}
	
	void OnRestoreDone(bool result){
		if(result){
			restoreStatus = RestoreStatus.success;
		} else {
			restoreStatus = RestoreStatus.fail;
		}
		
		UpdateDisplay(true);
	}
	
	public void Restore(){
		restoreStatus = RestoreStatus.Connecting;
		SingletonMonoBehaviour<FPIAP>.singleton.Restore();
		UpdateDisplay(true);
	}
	
	private void UpdateDisplay(bool allowShow = true){
		
			if( restoreStatus == RestoreStatus.Connecting){
				
				statusText.text = ScriptLocalization.TextRestoring;
				
				Hide();
			} else if( restoreStatus == RestoreStatus.fail){
				statusText.text = ScriptLocalization.TextRestoreFailed;
				
				if(allowShow){
					Show();
				}
				
			} else if( restoreStatus == RestoreStatus.success || SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser){
				statusText.text = ScriptLocalization.TextRestoreOK;
				
				Hide();
			} else if(restoreStatus == RestoreStatus.Idle){
				statusText.text =  string.Empty;
				
				if(allowShow){
					Show();
				}
				
			}
			
	}
	
}
