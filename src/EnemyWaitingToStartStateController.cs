/*
 * Holds the enemy until the tower height reaches its event height, re-checking on enable, on
 * height changes and on each placed or spawned brick. While a powerup is active, nothing happens.
 * Once the height is reached, an enemy that needs an introduction goes to INTRODUCTION only on a
 * placed brick; any other goes to WAIT_TO_CAST on any check.
 */
using UnityEngine;

public class EnemyWaitingToStartStateController : EnemyStateController {
    public EnemyWaitingToStartStateController()
    {
    }
    protected override void _Init ()
    {
        base._Init ();
    }
    
    // PUBLIC METHODS
    
    public override void Enable (string prevStateName, object data = null)
    {
        base.Enable (prevStateName, data);

        Singleton<EventManager>.Instance.AddEventListener (GameEvent.BRICK_PLACED, _HandleBrickPlaced);
        Singleton<EventManager>.Instance.AddEventListener (GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);

        // Checking at once lets an enemy whose height is already reached move on without waiting
        // for an event.
        _CheckEventStatus ();
    }
    
    public override void Disable (string prevStateName)
    {
        base.Disable (prevStateName);

        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener (GameEvent.BRICK_PLACED, _HandleBrickPlaced);
            Singleton<EventManager>.Instance.RemoveEventListener (GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
        }
    }
    
    /// <summary>
    /// Empty override, so this state does nothing per frame.
    /// </summary>
    public override void UpdateController()
    {
    }
    
    // PRIVATE METHODS
    
    private void _CheckEventStatus (bool onBrickPlaced = false)
    {
        if (Singleton<PowerUpManager>.Instance.powerUpActive) {
            return;
        }

        float height = Singleton <VarManager>.Instance.GetVar <float> ("Height");

        // Inclusive: with an event height of 10, a height of exactly 10 already passes.
        if (height >= _enemy.eventHeight) {
            if (_RequiresIntroduction()) {
                // The introduction waits for a placed brick, so spawns and height changes alone
                // never start it.
                if (onBrickPlaced) {
                    _enemy.state = "INTRODUCTION";
                }
            } else {
                _enemy.state = "WAIT_TO_CAST";
            }
        }
    }

    private bool _RequiresIntroduction ()
    {
        return Singleton<EnemyManager>.Instance.EnemyRequiresIntroduction (_enemy);
    }
    
    protected override void _HandleHeightChanged(BaseEvent evt)
    {
        // The status is checked before the base handler runs.
        _CheckEventStatus ();
        base._HandleHeightChanged (evt);
    }
    
    private void _HandleBrickPlaced (BaseEvent evt)
    {
        _CheckEventStatus (true);
    }
    
    private void _HandleBrickSpawned (BaseEvent evt)
    {
        _CheckEventStatus ();
    }
}
