/// <summary>
/// An event by type name, with optional data, dispatched through the EventManager.
/// </summary>
public class BaseEvent
{
	private string _type;
	private object _data;

	public BaseEvent(string eventTypeIn, object dataIn)
	{
		_type = eventTypeIn;
		_data = dataIn;
	}

	public string type
	{
		get { return _type; }
	}

	public object data
	{
		get { return _data; }
	}
}
