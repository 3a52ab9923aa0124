/// <summary>
/// Initializes the shared RatingsManager singleton when executed, passing null to both base
/// arguments.
/// </summary>
public class InitRatingsCommand : AbstractCommand {
	public InitRatingsCommand() : base(null, null) {}

	public override void Execute() {
		RatingsManager.Instance.Init();
	}
}
