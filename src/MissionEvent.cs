/// <summary>
/// Defines mission event names for the mission lifecycle, star earning and completion display. Each
/// static string equals its field's name. The constructor forwards the type and optional data to
/// BaseEvent.
/// </summary>
public class MissionEvent : BaseEvent {

    public static string STARTED = "STARTED";
    public static string ANALYTICS_COMPLETED = "ANALYTICS_COMPLETED";
    public static string COMPLETED = "COMPLETED";
    public static string FAILED = "FAILED";

    public static string STAR_EARNED = "STAR_EARNED";
    public static string STAR_EARNED_COMPLETE = "STAR_EARNED_COMPLETE";
    public static string MISSION_UPDATE_COMPLETED = "MISSION_UPDATE_COMPLETED";
    public static string ALL_MISSIONS_FINISHED = "ALL_MISSIONS_FINISHED";

    public static string SHOW_COMPLETED_CHECK = "SHOW_COMPLETED_CHECK";
    public static string CREATE_STAR = "CREATE_STAR";

	public MissionEvent(string eventTypeIn, object dataIn = null): base(eventTypeIn, dataIn) {
	}
}
