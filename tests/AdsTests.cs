using UnityEngine;
using Xunit;

public class AdsTests
{
	static bool RemoveAds
	{
		get { return GameHarness.Vars.GetVar<bool>("wa_iap_remove_ads"); }
	}

	[Fact]
	public void RemoveAdsHasTheStoresPriceAndAPurchaseAnswersUnpaidUnlessTheTestPays()
	{
		new GameHarness().Boot();
		GameHarness.Run(0.2f);
		InAppPurchaseManager iap = Singleton<InAppPurchaseManager>.Instance;
		Assert.Equal(InAppBilling.PRICE, iap.GetInAppPurchaseByProductId("wa_iap_remove_ads").formattedPrice);

		bool? paid = null;
		iap.Purchase("wa_iap_remove_ads", 1, result => paid = result);
		GameHarness.Run(0.1f);
		Assert.False(paid);
		Assert.False(RemoveAds);

		InAppBilling.AnswerNextPurchasePaid();
		iap.Purchase("wa_iap_remove_ads", 1, result => paid = result);
		GameHarness.Run(0.1f);
		Assert.True(paid);
		Assert.True(RemoveAds);
	}
}
