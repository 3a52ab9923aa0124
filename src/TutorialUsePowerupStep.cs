/// <summary>
/// Waits for a powerup to be used and then advances through base.Continue. If no powerup buttons
/// are available, it advances at once by calling the handler with null. The empty Continue keeps
/// taps from skipping the step.
/// </summary>
public class TutorialUsePowerupStep : TutorialPanelStep
{

	public override void StartStep() {
		base.StartStep();

		if(Singleton<PowerUpManager>.Instance.powerUpButtonsAvailable) {
			Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_USED, _HandlePowerupUsed);
		} else {
			_HandlePowerupUsed(null);
		}
	}
	public override void CleanUp() {
		base.CleanUp();

		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_USED, _HandlePowerupUsed);
		}
	}
	private void _HandlePowerupUsed(BaseEvent evt) {
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_USED, _HandlePowerupUsed);
		base.Continue();
	}
	public override void Continue() {

	}
}
