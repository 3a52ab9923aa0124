/*
 * Checks two core rules. EventManager must skip a listener removed during a dispatch, and
 * CommandQueue must go on past a failed command. RecordingCommand writes its name to a shared log,
 * so the log interleaves execution order with the queue's error and done callbacks.
 */
using System.Collections.Generic;
using Xunit;

public class CoreRuleTests
{
	class RecordingCommand : AbstractCommand
	{
		private List<string> _log;
		private string _name;
		private bool _fail;

		public RecordingCommand(List<string> log, string name, bool fail = false)
		{
			_log = log;
			_name = name;
			_fail = fail;
		}

		public override void Execute()
		{
			_log.Add(_name);

			// Only a failing command calls _CommandDone, with FAILED. Commands a and c never call
			// it, yet the expected log still has c run after b's error, followed by "done".
			if (_fail)
			{
				_CommandDone(FAILED);
			}
		}
	}

	class Listener
	{
		public List<string> calls = new List<string>();
		public Listener other;

		/// <summary>
		/// Runs first and removes Second during the same dispatch. The test expects Second not to
		/// run and no listener left for it.
		/// </summary>
		public void First(BaseEvent evt)
		{
			calls.Add("first");
			// Removed with a new delegate, twice: the second removal finds nothing.
			Singleton<EventManager>.Instance.RemoveEventListener("TEST", new DelegateEventHandler(other.Second));
			Singleton<EventManager>.Instance.RemoveEventListener("TEST", new DelegateEventHandler(other.Second));
		}

		public void Second(BaseEvent evt)
		{
			calls.Add("second");
		}
	}

	[Fact]
	public void ListenersRemovedDuringDispatchAreNotCalledAndRemovingAnAbsentOneIsHarmless()
	{
		new GameHarness().Boot();
		EventManager events = Singleton<EventManager>.Instance;
		Listener listener = new Listener();
		// The listener points at itself, so First removes this same object's Second.
		listener.other = listener;

		events.AddEventListener("TEST", listener.First);
		events.AddEventListener("TEST", listener.Second);
		events.DispatchEvent(new GameEvent("TEST"));

		Assert.Equal(new[] { "first" }, listener.calls);
		Assert.False(events.HasEventListener("TEST", listener.Second));
	}

	[Fact]
	public void QueueRunsCommandsInOrderPastAFailure()
	{
		List<string> log = new List<string>();
		// The first callback logs "done". The second logs "error " plus the result, e.g. "error
		// FAILED".
		CommandQueue queue = new CommandQueue(false, result => log.Add("done"), result => log.Add("error " + result));

		queue.AddCommand(new RecordingCommand(log, "a"), false);
		queue.AddCommand(new RecordingCommand(log, "b", true), false);
		queue.AddCommand(new RecordingCommand(log, "c"), false);
		queue.Start();

		Assert.Equal(new[] { "a", "b", "error FAILED", "c", "done" }, log);
	}
}
