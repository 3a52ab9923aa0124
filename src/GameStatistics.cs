using UnityEngine;

/// <summary>
/// Keeps the play statistics the menu, the ads and the analytics read: the time played (in the
/// round and in total), the games played (in total and per world level) and each world's best height
/// (whose var each World registers).
/// </summary>
public class GameStatistics : Singleton<GameStatistics>
{
	private bool _initialized;

	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}

		VarManager vars = Singleton<VarManager>.Instance;
		vars.RegisterVar<int>(new VarData<int>("GamesPlayed_Total", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar("GamesPlayed_Total");

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleGameOver);
		_initialized = true;
	}

	private void OnDestroy()
	{
		if(_initialized && Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleGameOver);
		}
	}

	private void Update()
	{
		if(_initialized && Singleton<StateManager>.Instance.state == StateManager.GAME && !Singleton<GameManager>.Instance.paused)
		{
			Singleton<VarManager>.Instance.AddToVar<float>("TimePlayed", Time.deltaTime);
			Singleton<VarManager>.Instance.AddToVar<float>("TimePlayed_Total", Time.deltaTime);
		}
	}

	private void _RegisterSaved<T>(string varName, T value)
	{
		if(!Singleton<VarManager>.Instance.HasVar(varName))
		{
			Singleton<VarManager>.Instance.RegisterVar<T>(new VarData<T>(varName, value));
			Singleton<SaveDataManager>.Instance.RegisterVar(varName);
		}
	}

	private void _HandleGameOver(BaseEvent evt)
	{
		VarManager vars = Singleton<VarManager>.Instance;
		World world = Singleton<WorldManager>.Instance.currentWorld;
		string worldLevelGames = world.id + "_" + world.level + "GamesPlayed_Total";

		vars.AddToVar<int>("GamesPlayed_Total", 1);
		_RegisterSaved(worldLevelGames, 0);
		vars.AddToVar<int>(worldLevelGames, 1);
		vars.SetVar<float>(world.id + "Score_MaxOverall", Mathf.Max(vars.GetVar<float>(world.id + "Score_MaxOverall"), vars.GetVar<float>("Score_MaxInGame")));
	}
}
