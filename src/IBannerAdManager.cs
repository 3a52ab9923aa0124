using UnityEngine;

/// <summary>
/// A banner ad provider that AdManager rotates through.
/// </summary>
public interface IBannerAdManager
{
	string id { get; }
	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	bool ShowBannerAd();
	void HideBannerAd();
}
