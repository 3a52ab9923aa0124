/// <summary>
/// The wizard's staffs: the selected one, kept in a saved var that the character follows.
/// (Minimal: the staffs themselves come with the shop.)
/// </summary>
public class StaffManager : Singleton<StaffManager>
{
	public void Init()
	{
		Singleton<VarManager>.Instance.RegisterVar<string>(new VarData<string>("SelectedStaff", "STAFF_DEFAULT"));
		Singleton<SaveDataManager>.Instance.RegisterVar("SelectedStaff");
	}
}
