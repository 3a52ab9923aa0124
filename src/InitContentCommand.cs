/// <summary>
/// Initialises every content manager so their content can be accessed after startup.
/// </summary>
public class InitContentCommand : AbstractCommand
{
	

	public InitContentCommand()
	{
	}
	
	/// <summary>
	/// Runs each manager's Init in the order listed here.
	/// </summary>
	public override void Execute()
	{
		// initialize all contentmanagers to setup content and make it accessible
		Singleton<MissionManager>.Instance.Init();
		Singleton<WizardLevelManager>.Instance.Init();
		Singleton<HouseManager>.Instance.Init();
		Singleton<WardrobeManager>.Instance.Init();
		Singleton<StaffManager>.Instance.Init();
		Singleton<TutorialsManager>.Instance.Init();
	}
}
