/*
 * Drives the game's ad and purchase flows through GameHarness and checks what they do. It covers
 * the remove-ads popup's price and buy button, the offer wall's saved provider index, and the
 * order in which AdManager.ShowAd tries its sources once enough play time is saved. Each test
 * boots a fresh harness and acts by clicks, saved vars and direct calls. It then asserts on saved
 * vars, open popups, the AD_FAILED events it collects and the URLs Host records as opened.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static bool RemoveAds
	{
		get { return GameHarness.Vars.GetVar<bool>("wa_iap_remove_ads"); }
	}

	/// <summary>
	/// One Host.Frame runs between opening and the lookup. The lookup takes the first BasePopup
	/// under PopupManager, so it expects only one popup to be open.
	/// </summary>
	static GameObject OpenPopup(string name)
	{
		Singleton<PopupManager>.Instance.openPopup(name);
		Host.Frame();
		return Singleton<PopupManager>.Instance.GetComponentInChildren<BasePopup>().gameObject;
	}

	[Fact]
	public void RemoveAdsShowsTheStoresPriceAndBuyAnswersUnpaidUnlessTheTestPays()
	{
		new GameHarness().Boot();
		GameHarness.Run(0.2f);
		GameObject popup = OpenPopup("RemoveAds");
		string path = Host.PathOf(popup);
		Assert.Equal(InAppBilling.PRICE, popup.transform.Find("RemoveAdsButton/PriceLabel").GetComponent<UILabel>().text);
		UIButton buy = popup.transform.Find("RemoveAdsButton").GetComponent<UIButton>();

		GameHarness.Click(path + "/RemoveAdsButton");
		// Right after the click the button is disabled. After 0.1 s it is enabled again and the
		// flag is still false: a purchase nobody answered ends unpaid.
		Assert.False(buy.isEnabled);
		GameHarness.Run(0.1f);
		Assert.True(buy.isEnabled);
		Assert.False(RemoveAds);

		GameHarness.Click(path + "/CheckReceiptButton");
		GameHarness.Run(0.1f);
		Assert.True(buy.isEnabled);
		Assert.False(RemoveAds);

		// Only after AnswerNextPurchasePaid does a click set the flag. The popup has then closed,
		// leaving no popup open.
		InAppBilling.AnswerNextPurchasePaid();
		GameHarness.Click(path + "/RemoveAdsButton");
		GameHarness.Run(0.1f);
		Assert.True(RemoveAds);
		Assert.Equal(0, Singleton<PopupManager>.Instance.openPopupCount);
	}

	[Fact]
	public void TheOfferWallOpensFromTheCoinsForAdPopupWhenTheSavedProviderIndexIsPastTheProviders()
	{
		new GameHarness().Boot();
		// Index 1 is saved before the popup opens; the click must bring it back to 0.
		GameHarness.Vars.SetVar<int>("OFFER_WALL_IMPLEMENTATION_INDEX", 1);
		GameObject popup = OpenPopup("CoinsForAd");

		GameHarness.Click(Host.PathOf(popup) + "/OfferWallButton");
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("OFFER_WALL_IMPLEMENTATION_INDEX"));
	}

	[Fact]
	public void AfterEnoughPlayAdsRotateThroughThePersonalAdsAndEachNetworkFromTheSavedIndex()
	{
		new GameHarness().Boot();
		List<string> failed = new List<string>();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.AD_FAILED, evt => failed.Add((string)evt.data));
		AdManager ads = Singleton<AdManager>.Instance;
		// With no play time saved, ShowAd returns false. With 1000 s saved and index 1, the first
		// call opens the CoinsForAd popup.
		Assert.False(ads.ShowAd());

		GameHarness.Vars.SetVar<float>("TimePlayed_Total", 1000f);
		GameHarness.Vars.SetVar<int>("AD_IMPLEMENTATION_INDEX", 1);
		Assert.True(ads.ShowAd());
		Assert.NotNull(Singleton<PopupManager>.Instance.GetComponentInChildren<CoinsForAdPopup>());

		// The next call fails both networks, ChartBoost before AdMob, returns false and leaves the
		// index at 1.
		Assert.False(ads.ShowAd());
		Assert.Equal(new[] { "ChartBoost", "AdMob" }, failed);
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("AD_IMPLEMENTATION_INDEX"));

		// The third call shows the house ad. One frame later, a click on its ad opens exactly one
		// URL.
		Assert.True(ads.ShowAd());
		GameObject houseAd = GameObject.Find("HouseAd(Clone)") ?? GameObject.Find("HouseAd");
		Host.Frame();
		GameHarness.Click(Host.PathOf(houseAd) + "/AdCamera/Panel/Anchor/TrickyTowersAd/Ad");
		Assert.Single(Host.OpenedURLs);
	}
}
