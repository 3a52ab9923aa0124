/// <summary>
/// A var and the value it is given when the target is applied.
/// </summary>
public class VarTarget
{
	private string _varName;
	private int _value;

	public VarTarget(string varName, int value)
	{
		_varName = varName;
		_value = value;
	}

	public string varName
	{
		get { return _varName; }
	}

	/// <summary>
	/// Raises the var to the value; a var already higher keeps its value.
	/// </summary>
	public void Apply()
	{
		if (Singleton<VarManager>.Instance.GetVar<int>(_varName) < _value)
		{
			Singleton<VarManager>.Instance.SetVar<int>(_varName, _value);
		}
	}
}
