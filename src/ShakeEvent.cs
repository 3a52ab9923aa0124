/// <summary>
/// Defines shake event names for starting a permanent heavy or large-brick shake and for stopping
/// the current one. The constructor forwards to BaseEvent.
/// </summary>
public class ShakeEvent : BaseEvent {

    public static string START_PERMANENT_HEAVY_SHAKE = "START_PERMANENT_HEAVY_SHAKE";
    public static string START_LARGE_BRICK_SHAKE = "START_LARGE_BRICK_SHAKE";
    public static string STOP_CURRENT_SHAKE = "STOP_CURRENT_SHAKE";
    public ShakeEvent(string eventTypeIn, object dataIn = null) : base(eventTypeIn, dataIn) {
    }
}
