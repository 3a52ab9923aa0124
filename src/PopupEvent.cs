/// <summary>
/// Event type names for popups opening and closing; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class PopupEvent : BaseEvent {

	public static string CLOSED = "CLOSED";
	public static string OPEN = "OPEN";

	public PopupEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
