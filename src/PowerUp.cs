using UnityEngine;

/// <summary>
/// A power-up the wizard can cast, named by the var that holds its upgrade level. Execute runs it
/// and announces its use; while it is executed and not yet completed it counts as active.
/// </summary>
public class PowerUp
{
	private string _id;

	public PowerUp(string id)
	{
		_id = id;
	}

	/// <summary>
	/// Returns false when the power-up could not act now (nothing to act on).
	/// </summary>
	public bool Execute()
	{
		if (!_Execute()) {
			return false;
		}
		_DispatchUsedEvent();
		return true;
	}

	protected virtual bool _Execute()
	{
		_OnPowerUpExecuted();
		_OnPowerUpCompleted();
		return true;
	}

	protected virtual void _DispatchUsedEvent()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.POWERUP_USED, _id));
	}

	protected virtual bool _GetIsAvailable()
	{
		return level > 0;
	}

	public virtual void Cleanup()
	{
		_OnPowerUpCompleted();
	}

	protected void _OnPowerUpExecuted()
	{
		Singleton<PowerUpManager>.Instance.activePowerUp = this;
	}

	protected void _OnPowerUpCompleted()
	{
		if (Singleton<PowerUpManager>.exists && Singleton<PowerUpManager>.Instance.activePowerUp == this) {
			Singleton<PowerUpManager>.Instance.activePowerUp = null;
		}
	}

	public string id {
		get { return _id; }
	}

	public int level {
		get {
			return Singleton<VarManager>.Instance.HasVar(_id) ? Singleton<VarManager>.Instance.GetVar<int>(_id) : 0;
		}
	}

	public bool isAvailable {
		get { return _GetIsAvailable(); }
	}
}
