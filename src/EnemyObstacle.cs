/*
 * Obstacle enemy that registers its own CASTING state and uses the obstacle shared data, which
 * holds the spawned birds.
 */
using UnityEngine;

public class EnemyObstacle : Enemy {
    public EnemyObstacle()
    {
    }

    protected override void _Init ()
    {
        base._Init();
        AddStateController ("CASTING", gameObject.AddComponent<EnemyObstacleCastingStateController>());
    }
    
    protected override void _InitSharedStateData ()
    {
        _sharedStateData = new EnemyObstacleSharedStateData ();
    }
}
