/// <summary>
/// Dispatched under the var's name whenever a var's value is set; data is the VarData.
/// </summary>
public class VarEvent<T> : BaseEvent
{
	public VarEvent(string varName, VarData<T> varData) : base(varName, varData)
	{
	}
}
