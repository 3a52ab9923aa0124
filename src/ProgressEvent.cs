/// <summary>
/// Defines a single LEVEL_UP event name; the constructor forwards to BaseEvent.
/// </summary>
public class ProgressEvent : BaseEvent {

	public static string LEVEL_UP = "LEVEL_UP";

	public ProgressEvent(string eventTypeIn, object dataIn = null) : base(eventTypeIn, dataIn) {
	}
}
