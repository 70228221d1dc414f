/*
 * Wraps Unibiller to sell one full-version unlock. Start subscribes the private handlers and then
 * initialises the biller, and isReady turns true once initialisation reports anything but a
 * critical error. BuyFullVersion starts a purchase, and the matching callback later reports the
 * result through onIAPDone and clears isBuying. On a successful purchase or restore, the handlers
 * mark the player premium, save progress, re-run every group's UpdateStatus so premium unlocks
 * apply, and hide the ad banner.
 */
using UnityEngine;

public class FPIAP : SingletonMonoBehaviour<FPIAP>
{
	private PurchasableItem[] items;
	public bool isReady;

	public delegate void OnIAPDone(FPIAPResult result);
	public delegate void OnRestoreDone(bool result);

	public enum FPIAPResult
	{
		success,
		fail,
		noconnection
	}

	public OnIAPDone onIAPDone;

	public bool isBuying;

	public OnRestoreDone onRestoreDone;

	private void Start()
	{
		Unibiller.onBillerReady+= onInitialised;
		Unibiller.onTransactionsRestored+= onTransactionsRestored;
		Unibiller.onPurchaseCancelled+= onCancelled;
		Unibiller.onPurchaseFailed+= onFailed;
		Unibiller.onPurchaseComplete+= onPurchased;
		Unibiller.Initialise();
	}

	private void Update()
	{

	}

	#region public methods
	/// <summary>
	/// Handlers are attached before Initialise, so this callback can't be missed.
	/// </summary>
	private void onInitialised(UnibillState result){
		
		if (result == UnibillState.CRITICAL_ERROR){
			// Unibiller failed to initialise.
			return;
		}
		isReady = true;
		
		Debug.Log("onInitialised: " + result);
	}

	public static bool HasPurchased ()
	{
		// Returns true only when the stored purchase count is exactly one.
		int haspurchased = Unibiller.GetPurchaseCount("com.unplug.bounsy.fullversion");
		if (haspurchased == 1) {
			// premium purchased
			return true;
		}
		return false;
	}

	public bool CanPurchase()
	{
		if (!isReady) return false;
		items = Unibiller.AllPurchasableItems;
		if (items.Length == 0) return false;
		return true;
	}

	public void Restore()
	{
		Unibiller.restoreTransactions(); //restores Transactions if you do not know whether they've been restored already
	}

	public void BuyFullVersion()
	{
		// Items are fetched again here instead of relying on a CanPurchase call, and the first
		// item is taken to be the full version.
		items = Unibiller.AllPurchasableItems;
		if (items.Length == 0) {
			if (onIAPDone!=null) onIAPDone(FPIAPResult.fail);
			return;
		}
		
		//you initiate a purchase via the PurchasableItem
		Unibiller.initiatePurchase(items[0]);
		// The purchase handlers clear this flag, whichever way the purchase ends.
		isBuying = true;
	}
	#endregion




	#region private methods
	// Notify if transactions have been restored.
	private void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");
		isBuying = false;
		if (onRestoreDone!=null) {
			onRestoreDone(success);
			if (success) {
				SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser= true;
				FPProgressManager.Save();
				FPSceneManager.UpdateAllGroupStatus();
				SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
			}
		}
	}
	
	// Notify if a purchase went through.
	private void onPurchased (PurchasableItem item) {
		Debug.Log("Purchase OK: " + item.Id);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount (item)));
		if (onIAPDone!=null) {
			// The premium grant sits inside the listener check, so it happens only while onIAPDone
			// is assigned. The same holds for onRestoreDone in onTransactionsRestored.
			SingletonMonoBehaviour<FPProgressManager>.singleton.isPremiumUser= true;
			FPProgressManager.Save();
			FPSceneManager.UpdateAllGroupStatus();
			onIAPDone(FPIAPResult.success);
			SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
		}
		isBuying = false;
	}
	
	// Notify if a purchase was cancelled.
	private void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
		if (onIAPDone!=null) onIAPDone(FPIAPResult.fail);
		isBuying = false;
	}
	
	// Notify if a purchase failed.
	private void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
		if (onIAPDone!=null) onIAPDone(FPIAPResult.fail);
		isBuying = false;
	}

	public static string GetPriceText()
	{
		Debug.Log ("Get price");
		// CanPurchase also refreshes items, so the length check that follows sees the current
		// list. Whenever billing isn't ready or has no items, the fixed fallback text is returned.
		if (!SingletonMonoBehaviour<FPIAP>.singleton.CanPurchase()){
			return "$0.99";
		}

		if (SingletonMonoBehaviour<FPIAP>.singleton.items.Length == 0) {
			Debug.Log("get price: 0.99");
			return "$0.99";
		}

		Debug.Log("get price: " + SingletonMonoBehaviour<FPIAP>.singleton.items[0].localizedPriceString);
		return SingletonMonoBehaviour<FPIAP>.singleton.items[0].localizedPriceString;
	}
	#endregion
}
