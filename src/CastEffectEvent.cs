/// <summary>
/// Event type names for the spell cast effects; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class CastEffectEvent : BaseEvent {

	public static string CAST_EFFECT_COMPLETE = "CAST_EFFECT_COMPLETE";
	public static string CAST_EFFECT_STARTED = "CAST_EFFECT_STARTED";
	public static string DARK_CLOUDS = "DARK_CLOUDS";
	public static string DARK_CLOUDS_DONE = "DARK_CLOUDS_DONE";
	public static string DARK_SKY = "DARK_SKY";
	public static string DARK_SKY_DONE = "DARK_SKY_DONE";

	public CastEffectEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
