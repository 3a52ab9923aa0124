/// <summary>
/// Event type names for visual effects and drifting messages; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class EffectEvent : BaseEvent {

	/// <summary>
	/// These are static strings, and listeners match on the type text, so each value must stay
	/// equal to what dispatchers and listeners both use.
	/// </summary>
	public static string HIDE_DRIFTING_MESSAGE = "HIDE_DRIFTING_MESSAGE";
	public static string HIDE_DRIFTING_MESSAGE_IN_MENU = "HIDE_DRIFTING_MESSAGE_IN_MENU";
	public static string LOCK_BODY_DESTROY = "LOCK_BODY_DESTROY";
	public static string LOCK_CHAIN_DESTROY = "LOCK_CHAIN_DESTROY";
	public static string MANA_DEPLETED = "MANA_DEPLETED";
	public static string PHOTO_FLASH = "PHOTO_FLASH";
	public static string POWER_UP_CAST_STARTED = "POWER_UP_CAST_STARTED";
	/// <summary>
	/// The diploma renderer dispatches this on every SetData call where the seal is visible, so it
	/// can fire more than once.
	/// </summary>
	public static string SHOW_DIPLOMA = "SHOW_DIPLOMA";
	/// <summary>
	/// The _IN_MENU names are separate types, so a listener for one variant never hears the other.
	/// </summary>
	public static string SHOW_DRIFTING_MESSAGE = "SHOW_DRIFTING_MESSAGE";
	public static string SHOW_DRIFTING_MESSAGE_IN_MENU = "SHOW_DRIFTING_MESSAGE_IN_MENU";
	public static string START_SCORE_LOOP = "START_SCORE_LOOP";
	public static string STOP_SCORE_LOOP = "STOP_SCORE_LOOP";
	public static string TUTORIAL_HIDE_MASTER = "TUTORIAL_HIDE_MASTER";
	public static string TUTORIAL_SHOW_MASTER = "TUTORIAL_SHOW_MASTER";
	public static string TUTORIAL_SHOW_UNDO_BUTTON = "TUTORIAL_SHOW_UNDO_BUTTON";
	public static string UNDO_CAST_STARTED = "UNDO_CAST_STARTED";
	public static string WORLD_UNLOCKED = "WORLD_UNLOCKED";

	public EffectEvent(string eventTypeIn, object dataIn = null, int intDataIn = 0): base (eventTypeIn, dataIn) {
	}

}
