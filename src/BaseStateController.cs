using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the game's state controllers: starts and resets a round, slides UI elements and holds
/// the game camera's zoom.
/// </summary>
public class BaseStateController : StateController
{
	protected ZoomCamera _zoomCamera;

	protected override void _Init()
	{
		base._Init();
		_zoomCamera = (ZoomCamera)Object.FindObjectOfType(typeof(ZoomCamera));
	}

	/// <summary>
	/// Entering a round's state ends a pause.
	/// </summary>
	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		Singleton<GameManager>.Instance.paused = false;
	}

	/// <summary>
	/// Resets the round's vars and the tower, then announces the start of a game.
	/// </summary>
	protected void _StartGame()
	{
		_Reset();

		VarManager vars = Singleton<VarManager>.Instance;
		vars.SetVar<int>("Health", Singleton<SettingsManager>.Instance.startHealth);
		vars.SetVar<int>("MaxHealth", Singleton<SettingsManager>.Instance.startHealth);
		vars.SetVar<int>("Mana", Singleton<SettingsManager>.Instance.startMana);
		vars.SetVar<float>("Height", 0f);
		vars.SetVar<int>("TowerLevel", 0);
		vars.SetVar<int>("BricksInTower", 0);
		vars.SetVar<int>("BricksInTower_MaxInGame", 0);
		vars.SetVar<float>("Score_MaxInGame", 0f);
		vars.SetVar<float>("Score_NewMaxOverall", 0f);
		vars.SetVar<int>("CoinsEarned", 0);
		vars.SetVar<float>("TimePlayed", 0f);
		vars.SetVar<int>("UndoUsed", 0);
		vars.SetVar<int>("ZapperUsed", 0);
		vars.SetVar<int>("ManaUsed", 0);
		vars.SetVar<float>("DropSpeedSpeedUp", 0f);
		vars.SetVar<float>("FLOATING_SPEED", 0f);
		vars.SetVar<bool>("PHYSICS_PAUSED", false);
		// The missions start the round on its reset vars, before START_GAME's listeners ask about them.
		Singleton<MissionManager>.Instance.StartRound();

		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.START_GAME));
	}

	/// <summary>
	/// Clears the tower and brings the camera back to its start.
	/// </summary>
	protected void _Reset()
	{
		Singleton<BrickManager>.Instance.Reset();
		if (_zoomCamera != null) _zoomCamera.Reset();
	}

	/// <summary>
	/// Slides a UI element sideways by offsetX from where it is now.
	/// </summary>
	protected void _MoveUIElement(GameObject element, int offsetX)
	{
		Hashtable tween = new Hashtable();
		tween.Add("x", element.transform.localPosition.x + offsetX);
		tween.Add("islocal", true);
		tween.Add("time", 0.5f);
		tween.Add("easetype", iTween.EaseType.easeOutExpo);
		iTween.MoveTo(element, tween);
	}
}
