/*
 * Provider that answers every ShowAd call by opening the "CoinsForAd" popup and returning true; it
 * needs no setup and never reports an open interstitial.
 */
using UnityEngine;

public class CoinsForAdManager : MonoBehaviour, IAdManager
{
	public void Initialize()
	{
		
	}

	public bool ShowAd()
	{
		Singleton<PopupManager>.Instance.openPopup("CoinsForAd");
		
		return true;
	}

	public string id
	{
		get
		{
			return "CoinsForAdManager";
		}
	}

	public bool interstitialOpened
	{
		get
		{
			return false;
		}
	}

	GameObject IAdManager.gameObject
	{
		get
		{
			return this.gameObject;
		}
	}

	Transform IAdManager.transform
	{
		get
		{
			return this.transform;
		}
	}
}
