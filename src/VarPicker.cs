using System;

/// <summary>
/// A var name picked in the inspector (for example "Score_MaxOverall").
/// </summary>
[Serializable]
public class VarPicker
{
	public string selected;

	public VarPicker()
	{
	}
}
