/*
 * While enabled, waits for the next brick spawn and then switches the enemy to CASTING.
 */
using UnityEngine;

public class EnemyWaitingToCastStateController : EnemyStateController {
    public EnemyWaitingToCastStateController() {
              
    }

    // PUBLIC METHODS

    public override void Enable(string prevStateName, object data = null) {
        base.Enable(prevStateName, data);

        // Added on enable and removed on disable, so only the enabled state reacts to spawns.
        Singleton <EventManager>.Instance.AddEventListener (GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
    }
    
    public override void Disable(string prevStateName) {
        base.Disable(prevStateName);

        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener (GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
        }
    }

    // PRIVATE METHODS
    
    private void _HandleBrickSpawned (BaseEvent evt)
    {
        _enemy.state = "CASTING";
    }
}
