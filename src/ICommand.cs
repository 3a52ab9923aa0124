using System;

/// <summary>
/// A step run by a CommandQueue; it reports its result (AbstractCommand's SUCCESS or FAILED) to the
/// callback it is run with.
/// </summary>
public interface ICommand
{
	void Run(Action<ICommand, string> onDone);
}
