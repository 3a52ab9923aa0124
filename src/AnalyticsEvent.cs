using System.Collections.Generic;

/// <summary>
/// An analytics event as the parsers build it from a game event: its name, its type and its
/// parameters.
/// </summary>
public class AnalyticsEvent
{
	public string name;
	public string type = "Design";
	public Dictionary<string, string> parameters = new Dictionary<string, string>();

	public AnalyticsEvent(string nameIn)
	{
		name = nameIn;
	}

	public string GetParameter(string key)
	{
		string value;
		return key != null && parameters.TryGetValue(key, out value) ? value : null;
	}

	/// <summary>
	/// Sets a parameter; an empty key or a missing value sets nothing.
	/// </summary>
	public void SetParameter(string key, string value)
	{
		if(!string.IsNullOrEmpty(key) && value != null)
		{
			parameters[key] = value;
		}
	}

	/// <summary>
	/// Reads a var as text, or null when no var has that name.
	/// </summary>
	public static string GetVarValue(string varName)
	{
		return Singleton<VarManager>.Instance.HasVar(varName) ? Singleton<VarManager>.Instance.GetVarString(varName) : null;
	}
}
