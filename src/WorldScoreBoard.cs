/*
 * Score board for one world. Assigning world stores it and binds the HeightLabel to that world's
 * best-score var. Start adds UIDelegateButton components to the BoardMain, BoardLeaderboards and
 * BoardAchievements children and hooks their Release events. When the leaderboard implementation
 * is an IOnlineLeaderboardManager, Start also subscribes to its authentication results, which
 * switch OpenTextLabel between OPEN and SIGN_IN. OnDestroy removes every subscription that Start
 * made.
 */
using UnityEngine;

public class WorldScoreBoard : MonoBehaviour
{
	private World _world;

	private bool _initialized = false;

	private UIDelegateButton _playGameMainButtonDelegate;
	private UIDelegateButton _playGameLeaderboardsButtonDelegate;
	private UIDelegateButton _playGameAchievementsButtonDelegate;

	private IOnlineLeaderboardManager _onlineLeaderboardManager;
	private UILanguageLabel _openTextLabel;
    
    #region Property Getters & Setters
    public World world
    {
        get { return _world; }
        // _Init returns early after its first run, so the height label stays bound to the first
        // world assigned.
        set { _HandleWorldChange(value); }
    }
    #endregion
	
	private void Start()
	{
		// If no world is set yet, _Init waits for the world setter.
		if (!_initialized && _world != null)
		{
			_Init();
		}
		
		// add new play button
		var boardMain = WBTools.FindChildByName(gameObject, "BoardMain");
		if (boardMain != null)
		{
			_playGameMainButtonDelegate = boardMain.AddComponent<UIDelegateButton>();
			_playGameMainButtonDelegate.Release += _HandlePlayGameMainClick;
		}
		
		var boardLeaderboards = WBTools.FindChildByName(gameObject, "BoardLeaderboards");
		if (boardLeaderboards != null)
		{
			_playGameLeaderboardsButtonDelegate = boardLeaderboards.AddComponent<UIDelegateButton>();
			_playGameLeaderboardsButtonDelegate.Release += _HandlePlayGameLeaderboardsClick;
		}
		
		var boardAchievements = WBTools.FindChildByName(gameObject, "BoardAchievements");
		if (boardAchievements != null)
		{
			_playGameAchievementsButtonDelegate = boardAchievements.AddComponent<UIDelegateButton>();
			_playGameAchievementsButtonDelegate.Release += _HandlePlayGameAchievemtentsClick;
		}
		
		_openTextLabel = WBTools.FindInChildrenByName<UILanguageLabel>(gameObject, "OpenTextLabel");
        // setup onlineLeaderboardManager
        if (Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation != null && Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation is IOnlineLeaderboardManager)
        {
            _onlineLeaderboardManager = (IOnlineLeaderboardManager)Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation;
            _onlineLeaderboardManager.AuthenticationResult += _HandleAuthenticationResult;
            // Runs once with the current state, so the label is correct before any
            // AuthenticationResult event arrives.
            _HandleAuthenticationResult(!_onlineLeaderboardManager.authenticationFailed);
        }
		
	}

	private void _Init()
	{
		if (_initialized)
		{
			return;
		}
		
		var worldHeightLabel = WBTools.FindInChildrenByName<UIVarOutput>(gameObject, "HeightLabel");
		// Example: world id W1 binds the label to the var W1Score_MaxOverall.
		worldHeightLabel.varPicker.selected = _world.id + "Score_MaxOverall";

		_initialized = true;
	}
	
	private void OnDestroy()
	{
		if (_playGameMainButtonDelegate != null)
		{
			_playGameMainButtonDelegate.Release -= _HandlePlayGameMainClick;
		}
		
		if (_playGameLeaderboardsButtonDelegate != null)
		{
			_playGameLeaderboardsButtonDelegate.Release -= _HandlePlayGameLeaderboardsClick;
		}
		
		if (_playGameAchievementsButtonDelegate != null)
		{
			_playGameAchievementsButtonDelegate.Release -= _HandlePlayGameAchievemtentsClick;
		}
		
		if(_onlineLeaderboardManager != null)
		{
			_onlineLeaderboardManager.AuthenticationResult -= _HandleAuthenticationResult;
		}
	}

	private void _ShowLeaderboards(string worldId)
	{
		if (PlayGameServices.isSignedIn())
		{
			// The leaderboard id is WorldManager's current world id followed by the base id from
			// SettingsManager.
			Singleton<LeaderboardManager>.Instance.ShowLeaderboard(Singleton<WorldManager>.Instance.currentWorld.id+Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
		}
		else
		{
			((PlayStoreManager)Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation).SignIn();
		}
	}
	
	/// <summary>
	/// The label text depends on PlayGameServices.isSignedIn at call time. OPEN is set first and
	/// replaced by SIGN_IN when not signed in.
	/// </summary>
	private void _HandleAuthenticationResult(bool success)
    {
		if (_openTextLabel != null)
		{
			_openTextLabel.languageID = "OPEN";
			if (!PlayGameServices.isSignedIn())
			{
				_openTextLabel.languageID = "SIGN_IN";
			}
			_openTextLabel.UpdateLabel();
		}
    }

	private void _HandleGameCenterClick(UIDelegateButton uiDelegateButton, object data)
	{
        if (Singleton<StateManager>.Instance.state != "MAIN")
        {
			return;
		}
		
		Debug.Log("Show Gamecenter for "+_world.id);
		_ShowLeaderboards(_world.id);
	}

	private void _HandlePlayGameMainClick(UIDelegateButton uiDelegateButton, object data)
	{
        if (Singleton<StateManager>.Instance.state != "MAIN")
        {
			return;
		}
		Debug.Log("_HandlePlayGameMainClick "+_world.id);
	}
	
	private void _HandlePlayGameAchievemtentsClick(UIDelegateButton uiDelegateButton, object data)
	{
        // Click handlers act only while StateManager's state is MAIN.
        if (Singleton<StateManager>.Instance.state != "MAIN")
        {
			return;
		}
		Debug.Log("_HandlePlayGameAchievemtentsClick "+_world.id);
		// Shows achievements when signed in; otherwise it starts the Play Store sign-in through
		// the leaderboard implementation, which must be a PlayStoreManager.
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
		else
		{
			((PlayStoreManager)Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation).SignIn();
		}

	}

	private void _HandlePlayGameLeaderboardsClick(UIDelegateButton uiDelegateButton, object data)
	{
        if (Singleton<StateManager>.Instance.state != "MAIN")
        {
			return;
		}
		Debug.Log("_HandlePlayGameLeaderboardsClick "+_world.id);
		// Leaderboards use the same signed-in check, with sign-in as the fallback.
		_ShowLeaderboards(_world.id);
	}

	private void _HandleWorldChange(World worldIn)
	{
		_world = worldIn;
		_Init();
	}
}
