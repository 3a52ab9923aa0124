/// <summary>
/// Event type names for the character's animations; the values are plain strings, so listeners match on these exact texts.
/// </summary>
public class CharacterEvent : BaseEvent {

	public static string ANIMATION = "ANIMATION";

	public CharacterEvent(string eventTypeIn, object dataIn = null): base (eventTypeIn, dataIn) {
	}

}
