/*
 * After the brick shake, adds a blink behaviour to the current brick and stops it floating. The
 * cast is reported done even when there is no current brick.
 */
using UnityEngine;

public class EnemyInvisibleCastingStateController : EnemyBrickCastingStateController {
    public EnemyInvisibleCastingStateController()
    {
    }
    protected override void _HandleBrickShakeDone()
    {
        if (_currentBrick != null) {
            _currentBrick.gameObject.AddComponent <BrickBlinkBehaviour>();
            _currentBrick.floating = false;
        }
        _EventCastDone ();
    }
}
