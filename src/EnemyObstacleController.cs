/*
 * Sets the obstacle enemy's animation clip names and moves its lightning bolt's start point 20
 * units above the enemy.
 */
using UnityEngine;

public class EnemyObstacleController : EnemyController {
    public EnemyObstacleController()
    {
    }

    private static int LIGHTNING_HEIGHT = 20;

    protected override void _Init ()
    {
        base._Init();
        _idleAnimationId = "EnemyObstacleIdle";
        _castAnimationId = "EnemyObstacleCast";
        _talkingAnimationId = "EnemyObstacleTalking";
        _laughingAnimationId = "EnemyObstacleLaughing";
    }

	protected override void _CreateLightning()
    {
        // The base call creates the bolt object; only its start point is overwritten here.
        base._CreateLightning();
        Lightning lightning = _lightningObject.GetComponent<Lightning>();
        Vector3 position = this.gameObject.transform.position;
        position.y += EnemyObstacleController.LIGHTNING_HEIGHT;
        lightning.start = position;
    }	
}
