using System.Collections.Generic;

/// <summary>
/// The staffs of the shop; the selected one is kept by var name in the saved var SelectedStaff,
/// which CharacterStaff follows.
/// </summary>
public class StaffManager : Singleton<StaffManager>
{
	private List<Staff> _staffs = new List<Staff>();

	public void Init()
	{
		_staffs.Add(new Staff("STAFF_WOODEN", 0));
		_staffs.Add(new Staff("STAFF_CRYSTAL", 3000));

		WardrobeManager.RegisterSelection("SelectedStaff", _staffs[0].varName);
	}

	public Staff selectedStaff
	{
		get { return WardrobeManager.GetSelected(_staffs, "SelectedStaff"); }
	}

	public List<Staff> items
	{
		get { return _staffs; }
	}
}
