using UnityEngine;

/// <summary>
/// A cross-promotion provider that CrossPromotionManager rotates through.
/// </summary>
public interface ICrossPromotionManager
{
	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	bool ShowCrossPromotion();
}
