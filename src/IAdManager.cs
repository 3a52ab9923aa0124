using UnityEngine;

/// <summary>
/// An interstitial ad provider that AdManager rotates through.
/// </summary>
public interface IAdManager
{
	string id { get; }
	bool interstitialOpened { get; }
	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	bool ShowAd();
}
