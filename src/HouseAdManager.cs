using UnityEngine;

/// <summary>
/// The house ad, a personal ad: shows the sister game's ad overlay (TrickyTowersAdPopup), which
/// stays until its cancel button removes it.
/// </summary>
public class HouseAdManager : MonoBehaviour, IAdManager
{
	private GameObject _ad;

	public string id
	{
		get
		{
			return "HouseAd";
		}
	}

	public bool interstitialOpened
	{
		get
		{
			return _ad != null;
		}
	}

	public void Initialize()
	{
	}

	public bool ShowAd()
	{
		if(_ad == null)
		{
			_ad = Singleton<ResourceManager>.Instance.InstantiateByName("HouseAd");
		}
		return true;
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
