/*
 * Starts the Game scene. _Init registers the shared vars and attaches one state controller per
 * state to this object. Start queues the init commands and runs them. Once the queue has finished,
 * _HandleCommandsDone wires the ad, cross promotion and offer wall implementations and initializes
 * the StateManager. The first state, MAIN, is entered one deferred call later. A failed command is
 * only logged, and startup continues.
 */
using UnityEngine;

/// <summary>
/// The Game scene's root: registers the state controllers and the game's general vars, runs the
/// startup commands in order through a command queue, then starts the state manager in MAIN.
/// </summary>
public class GameFlow : StateManagerFlowController
{
	/// <summary>
	/// Created in Start, so it is null until then.
	/// </summary>
	private CommandQueue _commandQueue;

	protected override void _Init()
	{
		base._Init();

		_RegisterVars();

		// MAIN, INTRO and GAME use StateManager's constants, while the other three are plain
		// strings that any state change must match exactly.
		AddStateController(StateManager.MAIN, gameObject.AddComponent<MainStateController>());
		AddStateController(StateManager.INTRO, gameObject.AddComponent<IntroStateController>());
		AddStateController(StateManager.GAME, gameObject.AddComponent<GameStateController>());
		AddStateController("PLACE_ROOF", gameObject.AddComponent<PlaceRoofStateController>());
		AddStateController("BASK", gameObject.AddComponent<BaskStateController>());
		AddStateController("MISSION_UPDATE", gameObject.AddComponent<MissionUpdateStateController>());
	}

	void Start()
	{
		// Commands that fail are reported; the rest still run.
		_commandQueue = new CommandQueue(false, _HandleCommandsDone, _HandleCommandFailed);
		// Logs each finished command with its result. The next line logs each state change.
		_commandQueue.CommandDone += (command, result) => Debug.Log("Startup: " + command.GetType().Name + " " + result);
		StateChanged += stateEvent => Debug.Log("State: " + stateEvent.stateName);

		// The queue runs commands in the order they are added, so moving a line changes what is
		// already set up when each later command runs.
		_commandQueue.AddCommand(new InitFontsCommand(), false);
		_commandQueue.AddCommand(new InitLanguageCommand(), false);
		_commandQueue.AddCommand(new InitColorsCommand(), false);
		_commandQueue.AddCommand(new InitCameraShakesCommand(), false);
		_commandQueue.AddCommand(new InitTutorialsCommand(), false);
		_commandQueue.AddCommand(new InitRatingsCommand(), false);
		_commandQueue.AddCommand(new InitEnemyCommand(), false);
		_commandQueue.AddCommand(new InitPowerUpsCommand(), false);
		_commandQueue.AddCommand(new InitHousesCommand(), false);
		_commandQueue.AddCommand(new InitContentCommand(), false);
		_commandQueue.AddCommand(new InitInAppPurchasesCommand(), false);
		_commandQueue.AddCommand(new InitLeaderboardCommand(), false);
		_commandQueue.AddCommand(new InitAnalyticsCommand(), false);

		// _HandleCommandsDone is called when the whole queue has finished.
		_commandQueue.Start();
	}

	/// <summary>
	/// Pauses a running round (the pause button; true when the pause comes from the system).
	/// </summary>
	public void pause(bool fromSystem)
	{
		// The pause is announced here, before time stops, because GameManager itself only
		// announces RESUME.
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.PAUSE));

		Singleton<GameManager>.Instance.paused = true;
		Singleton<PopupManager>.Instance.openPopup("Pause", false);
	}

	private void _HandleCommandsDone(object result)
	{
		Singleton<GameStatistics>.Instance.Initialize();
		AdManager adManager = Singleton<AdManager>.Instance;
		// Implementations are looked up among the AdManager's children. AdMobAdManager is added
		// here and again below as the banner implementation, and ChartBoostAdManager is also given
		// to CrossPromotionManager.
		adManager.AddImplementation(adManager.GetComponentInChildren<AdMobAdManager>());
		adManager.AddImplementation(adManager.GetComponentInChildren<ChartBoostAdManager>());
		adManager.AddPersonalImplementation(adManager.GetComponentInChildren<CoinsForAdManager>());
		adManager.AddPersonalImplementation(adManager.GetComponentInChildren<HouseAdManager>());
		adManager.AddBannerImplementation(adManager.GetComponentInChildren<AdMobAdManager>());
		// Initialize comes after every implementation is added.
		adManager.Initialize();
		Singleton<CrossPromotionManager>.Instance.AddImplementation(adManager.GetComponentInChildren<ChartBoostAdManager>());
		Singleton<CrossPromotionManager>.Instance.Initialize();
		Singleton<OfferWallManager>.Instance.AddImplementation(Singleton<OfferWallManager>.Instance.GetComponentInChildren<PluginOfferWallManager>());
		Singleton<OfferWallManager>.Instance.Initialize();
		Singleton<OfferWallManager>.Instance.RegisterShowOfferWallEvent(CoinsForAdPopup.SHOW_OFFER_WALL);

		// The StateManager is initialized here, but no state is entered until _EnterFirstState
		// runs.
		Singleton<StateManager>.Instance.Init();
		// After this frame's Starts, so the state controllers have run their _Init before the first state.
		Invoke("_EnterFirstState", 0f);
	}

	private void _EnterFirstState()
	{
		// Setting the state enters MAIN through its registered controller.
		Singleton<StateManager>.Instance.state = StateManager.MAIN;
	}

	private void _HandleCommandFailed(object result)
	{
		Debug.LogWarning("GameFlow: a startup command failed: " + result);
	}

	/// <summary>
	/// The vars the game reads that no feature manager owns, with their starting values; the saved
	/// ones come back at the next start.
	/// </summary>
	private void _RegisterVars()
	{
		VarManager vars = Singleton<VarManager>.Instance;

		// Settings and progress kept between runs
		vars.RegisterVar<bool>(new VarData<bool>("HIGH_QUALITY", true));
		vars.RegisterVar<int>(new VarData<int>("Coins", 0));
		vars.RegisterVar<int>(new VarData<int>("CoinsSpent", 0));
		vars.RegisterVar<float>(new VarData<float>("TimePlayed_Total", 0f));
		vars.RegisterVar<float>(new VarData<float>("Score_MaxOverall", 0f));
		vars.RegisterVar<bool>(new VarData<bool>("Shop_FirstTime", true));

		// These six names must match the vars registered above. A var left out of this list is not
		// given to SaveDataManager.
		foreach (string varName in new string[] { "HIGH_QUALITY", "Coins", "CoinsSpent", "TimePlayed_Total", "Score_MaxOverall", "Shop_FirstTime" })
		{
			Singleton<SaveDataManager>.Instance.RegisterVar(varName);
		}

		// Only three of the six saved vars also get a save event.
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("HIGH_QUALITY");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("Coins");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("Shop_FirstTime");

		// The round
		vars.RegisterVar<float>(new VarData<float>("Height", 0f));
		vars.RegisterVar<int>(new VarData<int>("TowerLevel", 0));
		// Health and MaxHealth both start at startHealth, and Mana and MaxMana both start at
		// startMana, so a round begins full.
		vars.RegisterVar<int>(new VarData<int>("Health", Singleton<SettingsManager>.Instance.startHealth));
		vars.RegisterVar<int>(new VarData<int>("MaxHealth", Singleton<SettingsManager>.Instance.startHealth));
		vars.RegisterVar<int>(new VarData<int>("Mana", Singleton<SettingsManager>.Instance.startMana));
		vars.RegisterVar<int>(new VarData<int>("MaxMana", Singleton<SettingsManager>.Instance.startMana));
		vars.RegisterVar<bool>(new VarData<bool>("PHYSICS_PAUSED", false));
		vars.RegisterVar<float>(new VarData<float>("FLOATING_SPEED", 0f));
		vars.RegisterVar<float>(new VarData<float>("WindForce", Singleton<SettingsManager>.Instance.windForce));
		vars.RegisterVar<float>(new VarData<float>("DropSpeedSpeedUp", 0f));
		vars.RegisterVar<int>(new VarData<int>("RotationAllowed", 1));
		vars.RegisterVar<int>(new VarData<int>("EnemyBaseLevel", 0));
		vars.RegisterVar<float>(new VarData<float>("TimePlayed", 0f));
		vars.RegisterVar<float>(new VarData<float>("Score_MaxInGame", 0f));
		vars.RegisterVar<float>(new VarData<float>("Score_NewMaxOverall", 0f));
		vars.RegisterVar<int>(new VarData<int>("CoinsEarned", 0));
		// Vars are looked up by exact text, so readers must use this name as written.
		vars.RegisterVar<int>(new VarData<int>("CoinsEarnedInCheckpoins", 0));
		vars.RegisterVar<int>(new VarData<int>("ManaUsed", 0));
		vars.RegisterVar<int>(new VarData<int>("ZapperUsed", 0));
		vars.RegisterVar<int>(new VarData<int>("UndoUsed", 0));
		vars.RegisterVar<int>(new VarData<int>("IceBricksTurnedGold", 0));
	}
}
