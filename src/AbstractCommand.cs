using System;

/// <summary>
/// Base of the game's commands. Execute does the work; a command that waits for something (a
/// service's answer) sets _isAsync and calls _CommandDone itself later, any other command is done
/// when Execute returns.
/// </summary>
public abstract class AbstractCommand : ICommand
{
	protected static string SUCCESS = "SUCCESS";
	protected static string FAILED = "FAILED";

	protected bool _isAsync;

	private Action<object> _onSuccess;
	private Action<object> _onFail;
	private Action<ICommand, string> _onDone;
	private bool _done;

	public AbstractCommand()
	{
	}

	public AbstractCommand(Action<object> onSuccess, Action<object> onFail)
	{
		_onSuccess = onSuccess;
		_onFail = onFail;
	}

	public virtual void Execute()
	{
	}

	public void Run(Action<ICommand, string> onDone)
	{
		_onDone = onDone;
		_done = false;

		Execute();

		if (!_isAsync)
		{
			_CommandDone(SUCCESS);
		}
	}

	protected void _CommandDone(string result)
	{
		_CommandDone(result, result);
	}

	/// <summary>
	/// Ends the command; the success or fail callback gets data (for example what a service answered).
	/// </summary>
	protected void _CommandDone(string result, object data)
	{
		if (_done)
		{
			return;
		}

		_done = true;

		Action<object> callback = result == SUCCESS ? _onSuccess : _onFail;

		if (callback != null)
		{
			callback(data);
		}

		if (_onDone != null)
		{
			_onDone(this, result);
		}
	}
}
