/// <summary>
/// Registers six power-up objects with the shared PowerUpManager singleton when executed, then
/// calls its Init after all six registrations. The constructor passes null for both base arguments.
/// </summary>
public class InitPowerUpsCommand : AbstractCommand {
	public InitPowerUpsCommand() : base(null, null) {}

	public override void Execute() {
		PowerUpManager.Instance.RegisterPowerUp(new StabilizePowerUp());
		PowerUpManager.Instance.RegisterPowerUp(new GoldenBrickPowerUp());
		PowerUpManager.Instance.RegisterPowerUp(new MiniBasePowerUp ());
		PowerUpManager.Instance.RegisterPowerUp(new LongBrickPowerUp ());
		PowerUpManager.Instance.RegisterPowerUp (new ExtraManaPowerup ());
		PowerUpManager.Instance.RegisterPowerUp (new ExtraHealthPowerup ());
		PowerUpManager.Instance.Init();
	}
}
