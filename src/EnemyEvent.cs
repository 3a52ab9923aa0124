/// <summary>
/// Event type names for the enemies and birds; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class EnemyEvent : BaseEvent {

	public static string BIRD_HIT = "BIRD_HIT";
	public static string BIRD_SQUAWK = "BIRD_SQUAWK";
	public static string CAST_START = "CAST_START";
	public static string CAST_STOP = "CAST_STOP";
	public static string FEED_FORWARD_START = "FEED_FORWARD_START";
	public static string FEED_FORWARD_STOP = "FEED_FORWARD_STOP";
	public static string INTRODUCTION_START = "INTRODUCTION_START";
	public static string INTRODUCTION_STOP = "INTRODUCTION_STOP";
	public static string LAUGH_START = "LAUGH_START";
	public static string LIGHTNING_START = "LIGHTNING_START";
	public static string ZAPPED = "ZAPPED";
	public static string ZAPPED_POOF = "ZAPPED_POOF";

	public EnemyEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
