using System;
using UnityEngine;

/// <summary>
/// An offer-wall provider that OfferWallManager rotates through; it reports the currency earned.
/// </summary>
public interface IOfferWallManager
{
	event Action<int> currencyEarned;

	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	bool ShowOfferWall();
}
