/// <summary>
/// Event type names for the game round, menus, ads and tutorials; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class GameEvent : BaseEvent {

	/// <summary>
	/// Each value spells its field's own name. EventManager keys listeners on this text, so a
	/// sender and a listener meet only when they use the same string.
	/// </summary>
	public static string AD_FAILED = "AD_FAILED";
	public static string AD_SHOWN = "AD_SHOWN";
	public static string BACK = "BACK";
	public static string BANNER_AD_FAILED = "BANNER_AD_FAILED";
	public static string BANNER_AD_SHOWN = "BANNER_AD_SHOWN";
	public static string BRICK_CHANGED = "BRICK_CHANGED";
	public static string BRICK_DISCARDED = "BRICK_DISCARDED";
	public static string BRICK_DROPPED = "BRICK_DROPPED";
	public static string BRICK_PLACED = "BRICK_PLACED";
	public static string BRICK_REMOVED = "BRICK_REMOVED";
	public static string BRICK_SPAWNED = "BRICK_SPAWNED";
	public static string CHECKPOINT_REACHED = "CHECKPOINT_REACHED";
	public static string CLOSE_CURTAIN = "CLOSE_CURTAIN";
	public static string COLOR_CHANGE = "COLOR_CHANGE";
	public static string CURTAIN_CLOSED = "CURTAIN_CLOSED";
	public static string CURTAIN_OPENED = "CURTAIN_OPENED";
	public static string END_GAME = "END_GAME";
	public static string ENEMY_BLOCKER_USED = "ENEMY_BLOCKER_USED";
	public static string ENEMY_CAST_DONE = "ENEMY_CAST_DONE";
	public static string ENEMY_CAST_SEQUENCE_DONE = "ENEMY_CAST_SEQUENCE_DONE";
	public static string ENEMY_CAST_SEQUENCE_START = "ENEMY_CAST_SEQUENCE_START";
	public static string EXTRA_LIFE = "EXTRA_LIFE";
	public static string GAME_OVER = "GAME_OVER";
	public static string HIDE_PAUSE_BUTTON = "HIDE_PAUSE_BUTTON";
	/// <summary>
	/// The enemy's stopping state sends this only when an encounter ends naturally, with the
	/// enemy's selected var plus "_End" as data. An encounter cut short sends nothing.
	/// </summary>
	public static string INGAME_EVENT_ENDED = "INGAME_EVENT_ENDED";
	public static string INGAME_EVENT_STARTED = "INGAME_EVENT_STARTED";
	public static string LEVEL_UP_COMPLETED = "LEVEL_UP_COMPLETED";
	public static string NEXT = "NEXT";
	public static string NEXT_WORLD = "NEXT_WORLD";
	public static string NORMAL_GAME_ENDED = "NORMAL_GAME_ENDED";
	public static string OBSTACLE_HIT = "OBSTACLE_HIT";
	/// <summary>
	/// GameFlow.pause dispatches this before GameManager stops time, so listeners run while
	/// Time.timeScale still holds its old value.
	/// </summary>
	public static string PAUSE = "PAUSE";
	public static string POWERUP_ACQUIRED = "POWERUP_ACQUIRED";
	public static string POWERUP_DESPAWNED = "POWERUP_DESPAWNED";
	public static string POWERUP_USED = "POWERUP_USED";
	public static string PREV_WORLD = "PREV_WORLD";
	public static string RESET_GAME = "RESET_GAME";
	public static string RESTORE_PURCHASES = "RESTORE_PURCHASES";
	/// <summary>
	/// GameManager dispatches this after restoring the saved time scale, so listeners see time
	/// running again. Setting paused to false on a game that is not paused sends nothing.
	/// </summary>
	public static string RESUME = "RESUME";
	public static string REWARD_AD_FAILED = "REWARD_AD_FAILED";
	public static string REWARD_AD_SHOWN = "REWARD_AD_SHOWN";
	public static string SHOW_PAUSE_BUTTON = "SHOW_PAUSE_BUTTON";
	public static string START_GAME = "START_GAME";
	public static string START_WORLD = "START_WORLD";
	public static string SWOOSH = "SWOOSH";
	public static string TAP = "TAP";
	public static string TUTORIAL_COMPLETE = "TUTORIAL_COMPLETE";
	public static string TUTORIAL_PANEL_OPEN = "TUTORIAL_PANEL_OPEN";
	public static string UNDO_USED = "UNDO_USED";
	public static string USE_DEPLETED_MANA = "USE_DEPLETED_MANA";
	public static string WORLD_CHANGE_COMPLETE = "WORLD_CHANGE_COMPLETE";
	public static string WORLD_LEVEL_COMPLETED = "WORLD_LEVEL_COMPLETED";
	public static string WORLD_UNLOCK_SHOWN = "WORLD_UNLOCK_SHOWN";
	public static string ZAPP_TUTORIAL_WIZARD = "ZAPP_TUTORIAL_WIZARD";

	/// <summary>
	/// The type string goes to BaseEvent, and EventManager.DispatchEvent reads it back as evt.type
	/// to choose the listeners. The data defaults to null.
	/// </summary>
	public GameEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
