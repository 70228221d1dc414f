// Stand-in for the Unibill in-app purchase plug-in: a plain stand-in of the billing service, which
// answers unpaid. It is ready on Initialise and lists the game's one product; a purchase fails, a
// restore finds nothing and purchase counts stay 0. Only a test's own call may set it to approve
// purchases or to have purchases to restore. The service answers in the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState {
	SUCCESS,
	CRITICAL_ERROR
}

public class PurchasableItem {
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string localizedPriceString { get; internal set; }
}

public static class Unibiller {
	static readonly PurchasableItem fullVersion = new PurchasableItem { Id = "com.unplug.bounsy.fullversion", name = "Full version", localizedPriceString = "$2.99" };
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();
	static bool ready;

	/// <summary>Test only: the store takes the payment.</summary>
	public static bool approvesPurchases;

	/// <summary>Test only: the account has bought the full version before.</summary>
	public static bool hasPurchasesToRestore;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;

	public static void Initialise() {
		ready = true;
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem[] AllPurchasableItems {
		get { return ready ? new[] { fullVersion } : new PurchasableItem[0]; }
	}

	public static int GetPurchaseCount(string id) {
		return purchases.ContainsKey(id) ? purchases[id] : 0;
	}

	public static int GetPurchaseCount(PurchasableItem item) {
		return GetPurchaseCount(item.Id);
	}

	public static void initiatePurchase(PurchasableItem item) {
		Debug.Log("Store: purchase of " + item.Id + (approvesPurchases ? " approved" : " refused, not paid"));
		Engine.Later(() => {
			if (!approvesPurchases) {
				if (onPurchaseFailed != null) onPurchaseFailed(item);
				return;
			}
			purchases[item.Id] = GetPurchaseCount(item.Id) + 1;
			if (onPurchaseComplete != null) onPurchaseComplete(item);
		});
	}

	public static void restoreTransactions() {
		Debug.Log("Store: restoring purchases, " + (hasPurchasesToRestore ? "one found" : "none found"));
		Engine.Later(() => {
			if (hasPurchasesToRestore) purchases[fullVersion.Id] = 1;
			if (onTransactionsRestored != null) onTransactionsRestored(hasPurchasesToRestore);
		});
	}

	internal static void Reset() {
		purchases.Clear();
		ready = approvesPurchases = hasPurchasesToRestore = false;
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = onPurchaseFailed = onPurchaseComplete = null;
	}
}
