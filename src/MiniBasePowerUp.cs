using UnityEngine;

/// <summary>
/// Puts a small base on top of the tower, under the falling brick, for it to land on; birds in the
/// way are cleared by the cast.
/// </summary>
public class MiniBasePowerUp : PowerUp
{
	public MiniBasePowerUp() : base("UpgradableMiniBase")
	{
	}

	protected override bool _Execute()
	{
		_OnPowerUpExecuted();
		Brick brick = Singleton<BrickManager>.Instance.currentBrick;
		Vector3 position = new Vector3(brick != null ? brick.transform.position.x : 0f, Singleton<VarManager>.Instance.GetVar<float>("Height") + 0.25f, 0f);
		GameObject miniBase = Singleton<ResourceManager>.Instance.InstantiateByName("MINIBASE", position);
		Singleton<EventManager>.Instance.DispatchEvent(new PowerUpEvent(PowerUpEvent.MINIBASE_SPAWNED, miniBase));
		_OnPowerUpCompleted();
		return true;
	}
}
