using System;
using System.Collections.Generic;

/// <summary>
/// Runs commands one after the other, in the order they were added. A failed command is reported
/// to onError; with stopOnFail the queue then halts until Start is called again. When the queue
/// runs empty, onComplete is called.
/// </summary>
public class CommandQueue
{
	/// <summary>Told of every command that ends, with its result.</summary>
	public Action<ICommand, string> CommandDone;

	private Queue<ICommand> _commands = new Queue<ICommand>();
	private bool _stopOnFail;
	private Action<object> _onComplete;
	private Action<object> _onError;
	private bool _started;
	private ICommand _currentCommand;
	private bool _inLoop;

	public CommandQueue(bool stopOnFail, Action<object> onComplete, Action<object> onError)
	{
		_stopOnFail = stopOnFail;
		_onComplete = onComplete;
		_onError = onError;
	}

	/// <summary>
	/// Adds a command at the end; with runNow it starts at once when the started queue is idle.
	/// </summary>
	public void AddCommand(ICommand command, bool runNow)
	{
		_commands.Enqueue(command);

		if (runNow && _started && _currentCommand == null)
		{
			_RunNext();
		}
	}

	public void Start()
	{
		_started = true;

		if (_currentCommand == null)
		{
			_RunNext();
		}
	}

	/// <summary>
	/// Drops the commands still waiting and forgets the running one.
	/// </summary>
	public void SkipToEnd()
	{
		_commands.Clear();
		_currentCommand = null;
	}

	private void _RunNext()
	{
		if (_inLoop)
		{
			return;
		}

		_inLoop = true;

		while (_started && _currentCommand == null && _commands.Count > 0)
		{
			_currentCommand = _commands.Dequeue();
			_currentCommand.Run(_HandleCommandDone);
		}

		_inLoop = false;

		if (_started && _currentCommand == null && _onComplete != null)
		{
			_onComplete(null);
		}
	}

	private void _HandleCommandDone(ICommand command, string result)
	{
		if (command != _currentCommand)
		{
			return;
		}

		_currentCommand = null;

		if (CommandDone != null)
		{
			CommandDone(command, result);
		}

		if (result != "SUCCESS")
		{
			if (_onError != null)
			{
				_onError(result);
			}

			if (_stopOnFail)
			{
				_started = false;
			}
		}

		_RunNext();
	}
}
