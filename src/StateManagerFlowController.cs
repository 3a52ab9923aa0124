/// <summary>
/// Flow controller driven by EventManager's StateEvent.CHANGE events; on cleanup it stops listening
/// only if EventManager still exists.
/// </summary>
public class StateManagerFlowController : StateFlowController 
{
	protected override void _Init()
	{
		Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleStateChange);
	}

	protected override void _Cleanup()
	{
		base._Cleanup();
		
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleStateChange);
		}
	}
}
