/// <summary>
/// Defines text bubble event names, whose values are prefixed TBE_, unlike their field names. The
/// constructor forwards to BaseEvent.
/// </summary>
public class TextBubbleEvent : BaseEvent {

	public static string INIT = "TBE_INIT";
	public static string OPEN_COMPLETED = "TBE_OPEN_COMPLETED";
	public static string CLOSE_COMPLETED = "TBE_CLOSE_COMPLETED";


	public TextBubbleEvent(string eventTypeIn, object dataIn = null) : base(eventTypeIn, dataIn) {
	}
}
