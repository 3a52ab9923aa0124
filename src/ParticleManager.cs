/*
 * Starts and stops the snow and confetti particle systems in response to particle events, and
 * clears snow when the game resets. The wind events are subscribed to, but their handlers do
 * nothing. OnDestroy removes every listener Start added, unless the event manager is already gone.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	
	public ParticleSystem snow;
	public ParticleSystem dust;
	public ParticleSystem confetti;
	
	// Use this for initialization
	void Start () 
	{
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.SNOW_START, _HandleSnowStart);
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.SNOW_STOP, _HandleSnowStop);	
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.WIND_START, _HandleWindStart);	
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.WIND_STOP, _HandleWindStop);	
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.CONFETTI_START, _HandleConfettiStart);	
		Singleton<EventManager>.Instance.AddEventListener(ParticleEvent.CONFETTI_STOP, _HandleConfettiStop);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleResetGame);
	}	
	
	private void OnDestroy()
	{
		if ( Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.SNOW_START, _HandleSnowStart);
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.SNOW_STOP, _HandleSnowStop);	
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.WIND_START, _HandleWindStart);	
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.WIND_STOP, _HandleWindStop);	
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.CONFETTI_START, _HandleConfettiStart);	
			Singleton<EventManager>.Instance.RemoveEventListener(ParticleEvent.CONFETTI_STOP, _HandleConfettiStop);	
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleResetGame);
		}
	}

	void _HandleSnowStart(BaseEvent evt)
	{
		// Snow plays only when the HIGH_QUALITY var is set, but stopping is unconditional, so a
		// stop event works either way.
		if ( Singleton<VarManager>.Instance.GetVar<bool>( "HIGH_QUALITY" ) )
		{
			snow.Play();
		}
	}

	void _HandleSnowStop(BaseEvent evt)
	{
		snow.Stop();	
	}

	void _HandleResetGame(BaseEvent evt)
	{
		// Clear removes particles that are already alive, so old snow does not linger into the new
		// game; emission itself is not stopped here.
		snow.Clear();
	}


	void _HandleConfettiStart(BaseEvent evt)
	{
		// Confetti plays regardless of the quality setting.
		confetti.Play();
	}

	void _HandleConfettiStop(BaseEvent evt)
	{
		confetti.Stop();
	}

	void _HandleWindStart(BaseEvent evt)
	{
		
	}

	void _HandleWindStop(BaseEvent evt)
	{
		
	}
}
