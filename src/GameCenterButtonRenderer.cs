/*
 * Sets up the leaderboard button and the authentication label found under this object. Start
 * attaches a click delegate. If the leaderboard implementation is an IOnlineLeaderboardManager, it
 * subscribes to its authentication results and picks the enabled or disabled look from the current
 * state. Any other implementation gets the disabled look. Both looks show the button, labelled by
 * sign-in status, except when the service is reported unavailable; then the button is hidden and
 * the label reads SERVICE_UNAVAILABLE. A click opens the leaderboard if signed in, or asks to sign
 * in.
 */
using UnityEngine;

public class GameCenterButtonRenderer : MonoBehaviour {

    private GameObject _gameCenterButton;
    private GameObject _authenticationLabel;
    private UIButtonDelegate _gameCenterButtonDelegate;
    private IOnlineLeaderboardManager _onlineLeaderboardManager;

    private void Start() {
        _gameCenterButton = WBTools.FindChildByName(gameObject, "BtnGameCenter");
        _authenticationLabel = WBTools.FindChildByName(gameObject, "AuthenticationLabel");
        _gameCenterButtonDelegate = _gameCenterButton.AddComponent<UIButtonDelegate>();
        _gameCenterButtonDelegate.OnClickEvent += _HandleGameCenterClick;
        _gameCenterButtonDelegate.includeChildren = true;
        // Only an IOnlineLeaderboardManager reports authentication. Otherwise
        // _onlineLeaderboardManager stays null, which _DisableGameCenter treats as "service
        // available".
        if (Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation != null && Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation is IOnlineLeaderboardManager) {
            _onlineLeaderboardManager = (IOnlineLeaderboardManager) Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation;
            _onlineLeaderboardManager.AuthenticationResult += _HandleAuthenticationResult;
            // This reads the state as of Start; later changes arrive through AuthenticationResult.
            if (_onlineLeaderboardManager.authenticationFailed) {
                _DisableGameCenter();
            } else {
                _EnableGameCenter();
            }
        } else {
            _DisableGameCenter();
        }
    }

    private void OnDestroy() {
        // These checks cover the case where Start never ran, so nothing was subscribed.
        if (_gameCenterButtonDelegate != null) {
            _gameCenterButtonDelegate.OnClickEvent -= _HandleGameCenterClick;
        }
        if (_onlineLeaderboardManager != null) {
            _onlineLeaderboardManager.AuthenticationResult -= _HandleAuthenticationResult;
        }
    }

    private void _EnableGameCenter() {
        _UpdateButton();
        _authenticationLabel.SetActive(false);
        _gameCenterButton.SetActive(true);
    }

    private void _DisableGameCenter() {
        var authenticationLabelRenderer = _authenticationLabel.GetComponent<UILanguageLabel>();
        // The disabled look differs from the enabled one only when an online manager reports the
        // service unavailable. With no online manager, the button is shown as usual.
        if (_onlineLeaderboardManager != null && _onlineLeaderboardManager.serviceUnavailable) {
            _gameCenterButton.SetActive(false);
            authenticationLabelRenderer.languageID = "SERVICE_UNAVAILABLE";
            authenticationLabelRenderer.UpdateLabel();
            _authenticationLabel.SetActive(true);
        } else {
            _UpdateButton();
            _authenticationLabel.SetActive(false);
            _gameCenterButton.SetActive(true);
        }
    }

    private void _UpdateButton() {
        var gameCenterLabelRenderer = _gameCenterButton.GetComponentInChildren<UILanguageLabel>();
        // This is the default label, replaced by SIGN_IN whenever the player is not signed in.
        // UpdateLabel then applies whichever ID is set.
        gameCenterLabelRenderer.languageID = "GameCenterButton";
        if (!PlayGameServices.isSignedIn()) {
            gameCenterLabelRenderer.languageID = "SIGN_IN";
        }
        gameCenterLabelRenderer.UpdateLabel();
    }

    private void _HandleAuthenticationResult(bool success) {
        if (success) {
            _EnableGameCenter();
        } else {
            _DisableGameCenter();
        }
    }

    private void _HandleGameCenterClick(BaseEvent e) {
        // The leaderboard ID combines the current world's id with the base ID from settings. When
        // not signed in, the implementation must be a PlayStoreManager, or the cast throws.
        if (PlayGameServices.isSignedIn()) {
            Singleton<LeaderboardManager>.Instance.ShowLeaderboard(
                Singleton<WorldManager>.Instance.currentWorld.id + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
        } else {
            ((PlayStoreManager)Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation).SignIn();
        }
    }
}
