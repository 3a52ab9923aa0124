/*
 * Keeps the moon hidden far below its placed position until TowerLevel first reaches 7. It then
 * activates the moon and slides it back to that position over 2 seconds. RESET_GAME hides it again
 * and rearms the check.
 */
using UnityEngine;
using System.Collections;

public class Moon : MonoBehaviour
{
	private Vector3 _pos;
	private bool _showing;
	
	// Use this for initialization
	void Start () 
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleResetGame);
		Singleton<EventManager>.Instance.AddEventListener("TowerLevel", _HandleTowerLevelChanged);
		
		// The position set in the scene is the shown position, so it must be read before _Reset
		// moves the object away.
		_pos = transform.localPosition;
		
		_Reset();
	}
	
	private void OnDestroy()
	{
		if ( Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleResetGame);
			Singleton<EventManager>.Instance.RemoveEventListener("TowerLevel", _HandleTowerLevelChanged);
		}
	}
	
	private void _Reset()
	{

		_showing = false;
		
		
		gameObject.SetActive(false);
		
		Vector3 hidePos = _pos;
		hidePos.y = -1000;
		gameObject.transform.localPosition = hidePos;
	}
	
	private void _HandleResetGame(BaseEvent evt)
	{
		_Reset();
	}
	
	
	private void _HandleTowerLevelChanged(BaseEvent evt)
	{
		// _showing keeps later TowerLevel events from restarting the tween.
		if ( _showing == false )
		{
			if ( Singleton<VarManager>.Instance.GetVar<int>( "TowerLevel" ) == 7 )
			{
				_showing = true;
			
				gameObject.SetActive(true);
			
				Hashtable args = new Hashtable();
				
				args.Add("time", 2);
				args.Add("position", _pos);
				args.Add("islocal", true);
										 
				iTween.MoveTo(gameObject, args);
			}
		}
	}
}
