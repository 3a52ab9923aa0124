/*
 * Holds coin appearance-delay constants paired with speedup thresholds, and destroys the coin when
 * removeCoin is called.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	
	public const int MINOR_SPEEDUP_THRESHOLD = 4;
	public const int MAJOR_SPEEDUP_THRESHOLD = 10;
	public const float DEFAULT_APPEARANCE_DELAY = 0.3f;
	public const float MINOR_SPEEDUP_APPEARANCE_DELAY = 0.22f;
	public const float MAJOR_SPEEDUP_APPEARANCE_DELAY = 0.14f;
	
	void removeCoin() {
		Destroy(gameObject);
	}
}
