/*
 * Popup offering the remove-ads purchase. _Init starts the wizard's talking loop, finds the
 * buttons, sets the price label and subscribes to purchase-data, product, and back events before
 * attaching Release handlers to delegate components on each button. The restore and check-receipt
 * buttons are optional; each is wired only when found. Starting a purchase or a receipt check
 * disables the buttons until a result or product event either closes the popup or re-enables them.
 * _Cleanup undoes every subscription and cancels any pending talk restart.
 */
using UnityEngine;

public class RemoveAdsPopup : BasePopup
{
	private UIButton _removeAdsButton;
	private UIDelegateButton _removeAdsDelegateButton;

	private UIButton _restorePurchasesButton;
	private UIDelegateButton _restorePurchasesDelegateButton;

	private UIButton _checkReceiptButton;
	private UIDelegateButton _checkReceiptDelegateButton;
	
	private UIDelegateButton _cancelDelegateButton;

	private UILabel _priceLabel;
	
	/// <summary>
	/// Drives a loop: "talking" plays, and its completion switches to "idle" and schedules the next
	/// talk.
	/// </summary>
	private CharacterAnimationController _wizardAnimator;
	
	protected override void _Init ()
	{
		WBTools.AddFontChanger(gameObject);

		GameObject instance = WBTools.FindChildByName(gameObject, "Wizard");
		_wizardAnimator = instance.GetComponent<CharacterAnimationController>();
		_wizardAnimator.AnimationCompleted += _HandleWizardAnimationCompleted;
		_StartTalking();
		
		_removeAdsButton = WBTools.FindChildByName(gameObject, "RemoveAdsButton").GetComponent<UIButton>();

		GameObject restoreButtonObject = WBTools.FindChildByName(gameObject, "RestoreButton");
		// When a child is absent its button field stays null, and every later use of it checks for
		// null.
		if(restoreButtonObject != null)
		{
			_restorePurchasesButton = restoreButtonObject.GetComponent<UIButton>();		
		}

		GameObject checkReceiptObject = WBTools.FindChildByName(gameObject, "CheckReceiptButton");
		if(checkReceiptObject != null)
		{
			_checkReceiptButton  = checkReceiptObject.GetComponent<UIButton>();
		}



		// The price label is looked up only under the remove-ads button.
		_priceLabel = WBTools.FindInChildrenByName<UILabel>(_removeAdsButton.gameObject, "PriceLabel");
		
		_UpdateButton();
		
		Singleton<EventManager>.Instance.AddEventListener(InAppPurchaseManager.DATA_LOADED, _HandleDataLoaded);
		// Load success and load failure share one handler, so the price label is recomputed either
		// way.
		Singleton<EventManager>.Instance.AddEventListener(InAppPurchaseManager.DATA_LOAD_FAILED, _HandleDataLoaded);
		// The event name is the product id, and the handler reads the VarManager variable with
		// that same name to see if the purchase holds.
		Singleton<EventManager>.Instance.AddEventListener("wa_iap_remove_ads", _HandleUpdateRemoveAdsIAP);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BACK, _HandleBack);
		
		_removeAdsDelegateButton = _removeAdsButton.gameObject.AddComponent<UIDelegateButton>();
		_removeAdsDelegateButton.Release += _HandleRemoveAds;

		if(_restorePurchasesButton != null)
		{
			_restorePurchasesDelegateButton = _restorePurchasesButton.gameObject.AddComponent<UIDelegateButton>();
			_restorePurchasesDelegateButton.Release += _HandleRestorePurchases;
		}

		if(_checkReceiptButton != null)
		{
			_checkReceiptDelegateButton = _checkReceiptButton.gameObject.AddComponent<UIDelegateButton>();
			_checkReceiptDelegateButton.Release += _HandleCheckReceipt;
		}

		_cancelDelegateButton = WBTools.FindChildByName(gameObject, "CancelButton").AddComponent<UIDelegateButton>();
		_cancelDelegateButton.Release += _HandleCancel;

	}

	protected override void _Cleanup()
	{
		if(_removeAdsDelegateButton != null)
		{
			_removeAdsDelegateButton.Release -= _HandleRemoveAds;
		}

		if(_restorePurchasesDelegateButton != null)
		{
			_restorePurchasesDelegateButton.Release -= _HandleRestorePurchases;
		}

		if(_checkReceiptDelegateButton != null)
		{
			_checkReceiptDelegateButton.Release -= _HandleCheckReceipt;
		}

		if(_cancelDelegateButton != null)
		{
			_cancelDelegateButton.Release -= _HandleCancel;
		}
		// Cancelling the Invoke keeps a scheduled _StartTalking from running after cleanup.
		_wizardAnimator.AnimationCompleted -= _HandleWizardAnimationCompleted;
		CancelInvoke("_StartTalking");
		
		
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BACK, _HandleBack);
			Singleton<EventManager>.Instance.RemoveEventListener(InAppPurchaseManager.DATA_LOADED, _HandleDataLoaded);
			Singleton<EventManager>.Instance.RemoveEventListener(InAppPurchaseManager.DATA_LOAD_FAILED, _HandleDataLoaded);
			Singleton<EventManager>.Instance.RemoveEventListener("wa_iap_remove_ads", _HandleUpdateRemoveAdsIAP);
		}
		base._Cleanup ();
	}
	

	void _UpdateButton()
	{
		InAppPurchase iap = Singleton<InAppPurchaseManager>.Instance.GetInAppPurchaseByProductId("wa_iap_remove_ads");

		// The real price shows only when the product is known, the store is available, its data is
		// loaded, and the price string is non-empty; otherwise the localized "OFFLINE" text is
		// shown.
		if(
			iap != null && 
			Singleton<InAppPurchaseManager>.Instance.isAvailable &&
			Singleton<InAppPurchaseManager>.Instance.dataLoaded &&
		   	!string.IsNullOrEmpty(iap.formattedPrice)
		  )
		{
			_priceLabel.text = iap.formattedPrice;
		}
		else
		{
			_priceLabel.text = LanguageManager.Gets("OFFLINE");
		}
	}
	
	void _StartTalking()
	{
		_wizardAnimator.Play("talking");
	}

	void _DisableButtons()
	{
		_removeAdsButton.isEnabled = false;

		if(_restorePurchasesButton != null)
		{
			_restorePurchasesButton.isEnabled = false;
		}

		if(_checkReceiptButton != null)
		{
			_checkReceiptButton.isEnabled = false;
		}
	}

	void _EnableButtons()
	{
		_removeAdsButton.isEnabled = true;

		if(_restorePurchasesButton != null)
		{
			_restorePurchasesButton.isEnabled = true;
		}

		if(_checkReceiptButton != null)
		{
			_checkReceiptButton.isEnabled = true;
		}
	}


	
	void _HandleCancel(UIDelegateButton uiDelegateButton, object data)
	{
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}
	
	void _HandleBack(BaseEvent evt)
	{
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}
	
	void _HandleUpdateRemoveAdsIAP(BaseEvent evt)
	{
		// A true value means the product is owned, so the popup closes; otherwise the buttons
		// disabled by a purchase or receipt check become usable again.
		if(Singleton<VarManager>.Instance.GetVar<bool>("wa_iap_remove_ads"))
		{
			Singleton<PopupManager>.Instance.ClosePopup(gameObject);
		}
		else
		{
			_EnableButtons();
		}
	}
	
	void _HandleRemoveAds(UIDelegateButton uiDelegateButton, object data)
	{
		_DisableButtons();

		// A purchase is requested only when the variable is registered and still false;
		// _HandlePurchaseResult receives the outcome.
		if(Singleton<VarManager>.Instance.HasVar("wa_iap_remove_ads") &&
		 	!Singleton<VarManager>.Instance.GetVar<bool>("wa_iap_remove_ads")
		  )
		{
			Singleton<InAppPurchaseManager>.Instance.Purchase("wa_iap_remove_ads", 1, _HandlePurchaseResult);
		}
	}

	void _HandleRestorePurchases(UIDelegateButton uiDelegateButton, object data)
	{
		// Unlike purchase and receipt check, restoring leaves the buttons enabled.
		Singleton<InAppPurchaseManager>.Instance.RestorePurchases();
	}

	void _HandleCheckReceipt(UIDelegateButton uiDelegateButton, object data)
	{
		_DisableButtons();
		// Buttons stay disabled until a product event arrives, whose handler either closes the
		// popup or re-enables them.
		Singleton<EventManager>.Instance.DispatchEvent(new AppReceiptEvent(AppReceiptEvent.CHECK_STARTED));
	}
	
	void _HandlePurchaseResult(bool success)
	{
		if(success)
		{
			// The result can arrive after the popup was destroyed, so close only while the popup
			// still exists.
			if(this != null)
			{
				Singleton<PopupManager>.Instance.ClosePopup(gameObject);
			}
		}
		else if(this != null)
		{
			// A failed purchase re-enables the buttons so the player can try again.
			_EnableButtons();
		}

	}
	
	void _HandleWizardAnimationCompleted()
	{
		_wizardAnimator.Play("idle");
		// The next talk starts after a random delay between 1 and 2 seconds.
		Invoke("_StartTalking", Random.Range(1.0f, 2.0f));
	}
	
	void _HandleDataLoaded(BaseEvent evt)
	{
		_UpdateButton();
	}

}
