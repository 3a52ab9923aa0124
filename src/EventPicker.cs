using System;

/// <summary>
/// An event name picked in the inspector (for example "START_WORLD").
/// </summary>
[Serializable]
public class EventPicker
{
	public string selected;
}
