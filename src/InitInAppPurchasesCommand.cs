/// <summary>
/// Chooses the in-app billing implementation: it creates an InAppBillingIAPManager, sets its key
/// and hands it to InAppPurchaseManager. If that manager exists with an implementation, it parents
/// it, initializes, registers one non-consumable product and a restore-purchases event, and reports
/// SUCCESS. Otherwise it reports FAILED.
/// </summary>
public class InitInAppPurchasesCommand : AbstractCommand
{
	public InitInAppPurchasesCommand()
	{
	}
	
	public override void Execute()
	{
		// sets the in-app purchase manager implementation to be used
		InAppBillingIAPManager implementation = WBTools.CreateMonoBehaviourObject<InAppBillingIAPManager>();
		implementation.publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";		
		Singleton<InAppPurchaseManager>.Instance.implementation = implementation;
		
		if(Singleton<InAppPurchaseManager>.exists && Singleton<InAppPurchaseManager>.Instance.implementation != null)
		{
			Singleton<InAppPurchaseManager>.Instance.implementation.transform.parent = Singleton<InAppPurchaseManager>.Instance.transform;
			Singleton<InAppPurchaseManager>.Instance.Initialize();
			Singleton<InAppPurchaseManager>.Instance.RegisterInAppPurchase(new NonConsumableInAppPurchase("wa_iap_remove_ads","InAppPurchaseShopItem","GROUP_GENERAL"));		
			Singleton<InAppPurchaseManager>.Instance.RegisterRestorePurchasesEvent(GameEvent.RESTORE_PURCHASES);
			_CommandDone(SUCCESS);
		}
		else
		{
			_CommandDone(FAILED);
		}
	}

}
