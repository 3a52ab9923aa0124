/// <summary>
/// Defines particle effect event names as start/stop pairs for snow, wind and confetti. The
/// constructor forwards the type and optional data to BaseEvent.
/// </summary>
public class ParticleEvent : BaseEvent {

	public static string SNOW_START = "SNOW_START";
	public static string SNOW_STOP = "SNOW_STOP";

	public static string WIND_START = "WIND_START";
	public static string WIND_STOP = "WIND_STOP";

    public static string CONFETTI_START = "CONFETTI_START";
    public static string CONFETTI_STOP = "CONFETTI_STOP";

	public ParticleEvent(string eventTypeIn, object dataIn = null) : base(eventTypeIn, dataIn) {
	}
}
