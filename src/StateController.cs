/*
 * Base for one state's behaviour. StateFlowController injects itself and the shared data, calls
 * Enable and Disable on transitions, and calls UpdateController each frame while this state is
 * current.
 */
using UnityEngine;

public class StateController : MonoBehaviour 
{	
	protected StateFlowController _stateFlowController;
	protected  SharedStateData _sharedData;
	
	void Start () 
	{
		_Init();
	}
	
	public StateFlowController stateFlowController
	{
		set {_stateFlowController = value;}
	}
	
	public SharedStateData sharedData
	{
		set {_sharedData = value;}
	}
	
	protected virtual void _Init ()
	{
	}
	
	public virtual void Disable (string prevStateName)
  	{
	}

	public virtual void Enable (string prevStateName, System.Object data=null)
	{
	}
	
	public virtual void UpdateController()
	{
	}
}
