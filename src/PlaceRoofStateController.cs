/*
 * Enable spawns the roof over the tower and starts a permanent heavy shake on it. An iTween then
 * drops the roof to the tower height and calls back _HandleRoofPlaced, which stops the shake and
 * switches the state to BASK. A RESET_GAME event removes the roof and stops the fireworks at any
 * point.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// After game over: lowers the roof onto the tower under a heavy shake, celebrates a new best with
/// fireworks, and hands on to BASK.
/// </summary>
public class PlaceRoofStateController : BaseStateController
{
	private const float _DROP_TIME = 1.5f;
	private GameObject _roof;

	protected override void _Init()
	{
		base._Init();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleResetGame);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleResetGame);
		}
	}

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		float height = Singleton<VarManager>.Instance.GetVar<float>("Height");
		// Only one roof is tracked in _roof, so an earlier one is destroyed first; otherwise it
		// would be left in the scene with no reference.
		_RemoveRoof();
		_roof = Singleton<ResourceManager>.Instance.InstantiateByName("ROOF", new Vector3(0f, height + Singleton<SettingsManager>.Instance.brickSpawnOffset, 5f));
		Singleton<EventManager>.Instance.DispatchEvent(new ShakeEvent(ShakeEvent.START_PERMANENT_HEAVY_SHAKE, _roof));

		Hashtable tween = new Hashtable();
		// Only y is tweened: with Height 12 and brickSpawnOffset 3 the roof starts at 15 and falls
		// 3 units in 1.5 seconds.
		tween.Add("y", height);
		tween.Add("time", _DROP_TIME);
		// iTween calls this method by name on gameObject, so renaming _HandleRoofPlaced breaks the
		// callback.
		tween.Add("oncomplete", "_HandleRoofPlaced");
		tween.Add("oncompletetarget", gameObject);
		iTween.MoveTo(_roof, tween);
	}

	private void _HandleRoofPlaced()
	{
		// If the state changed during the drop, for example after a reset, the callback does
		// nothing and does not force BASK.
		if (Singleton<StateManager>.Instance.state != "PLACE_ROOF") return;
		Singleton<EventManager>.Instance.DispatchEvent(new ShakeEvent(ShakeEvent.STOP_CURRENT_SHAKE));
		if (Singleton<VarManager>.Instance.GetVar<float>("Score_NewMaxOverall") != 0) {
			Singleton<FireworksManager>.Instance.StartFireworks();
		}
		Singleton<StateManager>.Instance.state = "BASK";
	}

	private void _HandleResetGame(BaseEvent evt)
	{
		_RemoveRoof();
		Singleton<FireworksManager>.Instance.StopFireworks();
	}

	private void _RemoveRoof()
	{
		if (_roof != null) {
			Destroy(_roof);
			_roof = null;
		}
	}
}
