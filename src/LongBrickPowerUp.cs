/// <summary>
/// Makes the next brick the long one.
/// </summary>
public class LongBrickPowerUp : PowerUp
{
	public LongBrickPowerUp() : base("UpgradableLongBrick")
	{
	}

	protected override bool _Execute()
	{
		_OnPowerUpExecuted();
		Singleton<VarManager>.Instance.SetVar<int>("NextBrick", Singleton<SettingsManager>.Instance.longBrickNr);
		_OnPowerUpCompleted();
		return true;
	}
}
