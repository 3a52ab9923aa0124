/*
 * Sets the large enemy's four animation clip names after the base setup.
 */
using UnityEngine;

public class EnemyLargeController : EnemyController {
    public EnemyLargeController()
    {
    }
    protected override void _Init ()
    {
        base._Init ();
        _idleAnimationId = "EnemyLargeIdle";
        _castAnimationId = "EnemyLargeCast";
        _talkingAnimationId = "EnemyLargeTalking";
        _laughingAnimationId = "EnemyLargeLaughing";
    }
}
