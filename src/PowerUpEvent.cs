/// <summary>
/// Defines power-up event names for minibase, vine piece, vine top and bird spawns and for extra
/// mana. The constructor forwards the type and optional data to BaseEvent.
/// </summary>
public class PowerUpEvent : BaseEvent {

	public static string MINIBASE_SPAWNED = "MINIBASE_SPAWNED";
	public static string MINIBASE_VINE_PIECE_SPAWNED = "MINIBASE_VINE_PIECE_SPAWNED";
	public static string MINIBASE_VINE_TOP_SPAWNED = "MINIBASE_VINE_TOP_SPAWNED";
	public static string BIRD_SPAWNED = "BIRD_SPAWNED";
	public static string EXTRA_MANA = "EXTRA_MANA";

	public PowerUpEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}
}
