/*
 * Sets the ice enemy's four animation clip names after the base setup.
 */
using UnityEngine;

public class EnemyIceController : EnemyController {
    public EnemyIceController()
    {
    }
    protected override void _Init ()
    {
        base._Init ();
        _idleAnimationId = "EnemyIceIdle";
        _castAnimationId = "EnemyIceCast";
        _talkingAnimationId = "EnemyIceTalking";
        _laughingAnimationId = "EnemyIceLaughing";
    }
}
