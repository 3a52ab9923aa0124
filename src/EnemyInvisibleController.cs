/*
 * Sets the invisible enemy's four animation clip names after the base setup.
 */
using UnityEngine;

public class EnemyInvisibleController : EnemyController {
    public EnemyInvisibleController()
    {
    }

    protected override void _Init ()
    {
        base._Init();
        _idleAnimationId = "EnemyInvisibleIdle";
        _castAnimationId = "EnemyInvisibleCast";
        _talkingAnimationId = "EnemyInvisibleTalking";
        _laughingAnimationId = "EnemyInvisibleLaughing";
    }
}
