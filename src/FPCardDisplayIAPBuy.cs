/*
 * Card for buying the full version. Once FPProgressManager is ready, Update picks a starting
 * status from whether a purchase is in progress or the player is premium. UpdateDisplay maps the
 * status to a status text, shows or hides the buttons, then refreshes the price. Buy sets the
 * status to buying before the store call, and the onIAPDone event, subscribed in Awake, records
 * the result and sends analytics.
 */
using UnityEngine;

public class FPCardDisplayIAPBuy : FPCardDisplay
{
	private BuyStatus buyStatus = BuyStatus.Idle;
	public tk2dTextMesh statusText;
	public tk2dTextMesh priceText;
	
	// Use this for initialization
	void Start () {
		if(!FPProgressManager.singleton.isPremiumUser)
		{
			Analytics.gua.sendEventHit("IAP", "ImpressionSetting", null, -1);
		}
	}
	
	// Update method
	public override void Update()
	{
		// isReady stays false until the progress manager is ready, and until then Show refuses.
		if(!isReady)
		{
			if(FPProgressManager.singleton.isReady)
			{
				isReady = true;
				if(FPIAP.singleton.isReady && FPIAP.singleton.isBuying)
				{
					buyStatus = BuyStatus.buying;
				}
				// Premium is checked after buying, so premium wins.
				if(FPProgressManager.singleton.isPremiumUser)
				{
					buyStatus = BuyStatus.success;
				}
				UpdateDisplay();
			}
		}
	}
	
	// Show and hide
	public override void Show()
	{
		Debug.Log("Show1");
		// Show is refused while buying, before readiness, and for premium users, so in those cases
		// the buttons stay hidden.
		if(buyStatus == BuyStatus.buying || !isReady || FPProgressManager.singleton.isPremiumUser)
			return;
		
		Debug.Log("Show2");
		base.Show();
	}
	
	public override void Hide()
	{
		Debug.Log("Hide1");
		base.Hide();
	}

	enum BuyStatus
	{
		 Idle,
		 buying,
		 success,
		 fail,
	}

	
	public override void Awake()
	{
		base.Awake();
		FPIAP.singleton.onIAPDone += OnIAPDone;
	}
	
	void OnDestroy()
	{
		FPIAP.singleton.onIAPDone -= OnIAPDone;
	}
	
	void OnIAPDone(FPIAP.FPIAPResult result)
	{
		if(result == FPIAP.FPIAPResult.success)
		{
			buyStatus = BuyStatus.success;
			Analytics.gua.sendEventHit("IAP", "Buy_Success", null, -1);
		}
		else
		{
			buyStatus = BuyStatus.fail;
			Analytics.gua.sendEventHit("IAP", "Buy_Fail", null, -1);
		}
		// A premium flag overrides a failure result.
		if(FPProgressManager.singleton.isPremiumUser)
		{
			buyStatus = BuyStatus.success;
		}
		UpdateDisplay();
	}
	
	public void Buy()
	{
		Analytics.gua.sendEventHit("IAP", "Buy_Start", null, -1);
		buyStatus = BuyStatus.buying;
		FPIAP.singleton.BuyFullVersion();
		UpdateDisplay();
	}
	
	void UpdateDisplay()
	{
		if(buyStatus == BuyStatus.buying)
		{
			statusText.text = I2.Loc.ScriptLocalization.TextPurchasing;
			Hide();
		}
		else if(buyStatus == BuyStatus.success || FPProgressManager.singleton.isPremiumUser)
		{
			statusText.text = I2.Loc.ScriptLocalization.TextPurchaseSuccess;
			Hide();
		}
		else if(buyStatus == BuyStatus.Idle)
		{
			statusText.text = string.Empty;
			Show();
		}
		else if(buyStatus == BuyStatus.fail)
		{
			statusText.text = I2.Loc.ScriptLocalization.TextPurchaseFailedTryAgain;
			Show();
		}
		
		UpdatePrice();
	}
	
	void UpdatePrice()
	{
		Debug.Log("UpdatPrice1");
		if(priceText == null)
			return;
		Debug.Log("UpdatPrice2");
		string text = FPIAP.GetPriceText();
		Debug.Log("UpdatPrice3");
		// Falls back to BUY when the store gives no price text.
		if(string.IsNullOrEmpty(text))
		{
			text = "BUY";
		}
		priceText.text = text;
	}
}
