using UnityEngine;
using System.Security.Cryptography;
using System.Net.Sockets;
using Holoville.HOTween;
using com.ootii.Messages;
using go.CleanDebug; 
using Holoville.HOTween.Plugins;
using I2.Loc;
#if UNITY_IPHONE
#endif

public class FPGroupSelect : MonoBehaviour {
	
	public FPPacksDisplayTouchControl displayTouchControl;
	
	void Awake(){
		
		SingletonMonoBehaviour<FPIAP>.singleton.onIAPDone += OnIAPDone;
	}
	
	void OnDestroy() {
		SingletonMonoBehaviour<FPIAP>.singleton.onIAPDone -= OnIAPDone;
	}
	
	void Start () {
		FPProgressManager.DisplayFullAd();
		SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
	}
	
	void Update () {
		
	}
	

	
	public void BackBtnPressed(){
		

		FPSceneManager.TransitionToLevel("Main");
		
	}
	
	public void LoadLevelSelect1(){
		FPSceneManager.TransitionToLevel("LevelSelectPack01");
	}
	
	public void LoadLevelSelect2(){
		FPSceneManager.TransitionToLevel("LevelSelectPack02");
	}
	
	public void LoadLevelSelect3(){
		FPSceneManager.TransitionToLevel("LevelSelectPack03");
	}
	
	public void LoadLevelSelect4(){
		FPSceneManager.TransitionToLevel("LevelSelectPack04");
	}
	
	public void UpgradePack2(){
		
		Upgrade();
				
	}
	public void UpgradePack3(){
		
		Upgrade();
		
	}
	public void UpgradePack4(){
		
		Upgrade();
				
	}
	
	
	
	
	public void PlayPackSecret(){
		FPSceneManager.TransitionToLevel("LevelSelectPack05");
	}
	
	public void EnterInvite(){
		
		FPSceneManager.TransitionToLevelWithParam("MainInvitepage","Card2");
	
	}
	
	public void SendInvite(){
		
		FPSceneManager.TransitionToLevelWithParam("MainInvitepage",string.Empty);
	}
	
	
	private void Upgrade(){
		
		if(!SingletonMonoBehaviour<FPIAP>.singleton.isReady){
			FPSceneManager.TransitionToLevelWithParam("MainPageSetting",string.Empty);
			return;
		}
		
		if(!SingletonMonoBehaviour<FPIAP>.singleton.CanPurchase()){
			FPSceneManager.TransitionToLevelWithParam("MainPageSetting",string.Empty);
			return;
		}
		
		Analytics.gua.sendEventHit("IAP","ImpressionSettingPopUp",null);
		
		string message = ScriptLocalization.TextWantUnlockNowv.Replace("%s",FPIAP.GetPriceText());
		NativeApple.ShowAlertView(ScriptLocalization.TextPlayInstantly,
									message,ScriptLocalization.TextUnlockv,ScriptLocalization.TextNoThanks,
									"Scripts","UpgradeCallbackOK","UpgradeCallbackCancel");
	}
	
	public void UpgradeCallbackOK(string msg){
		
		NativeApple.ShowLoadingView();
		SingletonMonoBehaviour<FPIAP>.singleton.BuyFullVersion();
		Analytics.gua.sendEventHit("IAP","Buy_Start",null);
	}
	
	public void UpgradeCallbackCancel(string msg){
		
		
	}
	
	public void PurchaseOKReload(string msg){
		
		displayTouchControl.ReloadCurrentDisplayPack();
	}
	
	private void OnIAPDone(FPIAP.FPIAPResult result){
		
		NativeApple.HideLoadingView();
		
		if(result == FPIAP.FPIAPResult.success){
			NativeApple.ShowAlertView(ScriptLocalization.TextSuccess, 
										ScriptLocalization.TextPurchaseSuccess, string.Empty,"OK",
										"Scripts","PurchaseOKReload","PurchaseOKReload");
			Analytics.gua.sendEventHit("IAP","Buy_Success",null);
		} else{
			NativeApple.ShowAlertView(ScriptLocalization.TextFailedv, 
										ScriptLocalization.TextPurchaseFailedTryAgain, string.Empty,"OK",
										"Scripts","PurchaseOKReload","PurchaseOKReload");
			Analytics.gua.sendEventHit("IAP","Buy_Fail",null);
		}
		
		
	}

	

}
