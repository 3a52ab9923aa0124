/// <summary>
/// A var that a world level's completion unlocks.
/// </summary>
public class VarTarget
{
	private string _varName;

	public VarTarget(string varName)
	{
		_varName = varName;
	}

	public string varName
	{
		get { return _varName; }
	}
}
