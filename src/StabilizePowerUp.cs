using UnityEngine;

/// <summary>
/// Holds the bricks already in the tower in place for the rest of the round.
/// </summary>
public class StabilizePowerUp : PowerUp
{
	public StabilizePowerUp() : base("UpgradableStabilize")
	{
	}

	protected override bool _Execute()
	{
		_OnPowerUpExecuted();
		foreach (Brick brick in Singleton<BrickManager>.Instance.bricks) {
			if (brick != null && brick != Singleton<BrickManager>.Instance.currentBrick) {
				brick.rigidbody.velocity = Vector3.zero;
				brick.rigidbody.isKinematic = true;
			}
		}
		_OnPowerUpCompleted();
		return true;
	}
}
