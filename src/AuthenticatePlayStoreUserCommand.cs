using System;

/// <summary>
/// Signs the player in to the Play Game Services; succeeds with the signed-in user, fails with the
/// service's error.
/// </summary>
public class AuthenticatePlayStoreUserCommand : AbstractCommand
{
	public AuthenticatePlayStoreUserCommand(Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
	}

	public override void Execute()
	{
		_isAsync = true;
		GPGManager.authenticationSucceededEvent += _HandleSucceeded;
		GPGManager.authenticationFailedEvent += _HandleFailed;
		PlayGameServices.authenticate();
	}

	private void _Unsubscribe()
	{
		GPGManager.authenticationSucceededEvent -= _HandleSucceeded;
		GPGManager.authenticationFailedEvent -= _HandleFailed;
	}

	private void _HandleSucceeded(string playerId)
	{
		_Unsubscribe();
		_CommandDone(SUCCESS, new GPGLocalUser(playerId, PlayGameServices.getLocalPlayerName()));
	}

	private void _HandleFailed(string error)
	{
		_Unsubscribe();
		_CommandDone(FAILED, error);
	}
}
