/*
 * Sets the speed-up enemy's four animation clip names after the base setup.
 */
using UnityEngine;

public class EnemySpeedUpController : EnemyController {
    public EnemySpeedUpController()
    {
    }

    protected override void _Init ()
    {
        base._Init ();
        _idleAnimationId = "EnemySpeedUpIdle";
        _castAnimationId = "EnemySpeedUpCast";
        _talkingAnimationId = "EnemySpeedUpTalking";
        _laughingAnimationId = "EnemySpeedUpLaughing";
    }
}
