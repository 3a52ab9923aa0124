/// <summary>
/// Event type names for the app receipt check; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class AppReceiptEvent : BaseEvent {

	public static string CHECK_STARTED = "CHECK_STARTED";

	public AppReceiptEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
