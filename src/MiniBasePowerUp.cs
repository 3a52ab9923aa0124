using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts a small base on top of the tower, under the falling brick, for it to land on; birds in the
/// way are cleared by the cast.
/// </summary>
public class MiniBasePowerUp : PowerUp
{
	private List<GameObject> _miniBases = new List<GameObject>();

	public MiniBasePowerUp() : base("UpgradableMiniBase")
	{
	}

	/// <summary>
	/// The bases stay with the tower until the next round.
	/// </summary>
	public override void Cleanup()
	{
		base.Cleanup();
		foreach (GameObject miniBase in _miniBases) {
			if (miniBase != null) {
				Object.Destroy(miniBase);
			}
		}
		_miniBases.Clear();
	}

	protected override bool _Execute()
	{
		_OnPowerUpExecuted();
		Brick brick = Singleton<BrickManager>.Instance.currentBrick;
		Vector3 position = new Vector3(brick != null ? brick.transform.position.x : 0f, Singleton<VarManager>.Instance.GetVar<float>("Height") + 0.25f, 5f);
		GameObject miniBase = Singleton<ResourceManager>.Instance.InstantiateByName("MINIBASE", position);
		_miniBases.Add(miniBase);
		Singleton<EventManager>.Instance.DispatchEvent(new PowerUpEvent(PowerUpEvent.MINIBASE_SPAWNED, miniBase));
		_OnPowerUpCompleted();
		return true;
	}
}
