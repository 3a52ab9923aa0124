/*
 * Each cast spawns one bird at the tower height plus 5.5, at or left of x = -5 and at least 5
 * units behind the last listed bird. The bird list lives in the shared data, so it outlasts this
 * state and spans casts. While enabled, the state listens to each bird it spawns; a bird's
 * destruction removes it from the list. Disable stops listening to every listed bird but leaves
 * them flying.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyObstacleCastingStateController : EnemyCastingStateController {
    /// <summary>
    /// Rightmost x a new bird may spawn at.
    /// </summary>
    private const int _SPAWN_START_X = -5;
    /// <summary>
    /// Least gap between a new bird and the last listed one.
    /// </summary>
    private const int _MIN_SPAWN_X_DIST = 5;
    private int _obstacleCount;

    public EnemyObstacleCastingStateController()
    {
    }
    
    // PUBLIC METHODS
    
    public override void Enable (string prevStateName, object data = null)
    {
        base.Enable (prevStateName, data);
        // One list for all the casts of this enemy, so the spacing rule and the cleanup see the
        // birds of earlier casts.
        if (_obstacleSharedData.obstacles == null) {
            // Created only once; later enables reuse the list.
            _obstacleSharedData.obstacles = new List <GameObject> ();
        }
    }
    
    public override void Disable (string prevStateName)
    {
        base.Disable (prevStateName);

        if (_obstacleSharedData.obstacles != null) {
            foreach (GameObject obj in _obstacleSharedData.obstacles) {
                if (obj != null) {
                    BirdController bird = obj.GetComponent <BirdController> ();
                    // Birds that outlive this state no longer call back into it; they stay in the
                    // list for the next cast.
                    bird.OnHit -= _HandleHit;
                    bird.OnDestroyed -= _HandleObstacleDestroy;
                }
            }
        }
    }
    
    // PRIVATE METHODS
    
    protected override void _ExecuteSpell()
    {
        float x = EnemyObstacleCastingStateController._SPAWN_START_X;
        // Birds destroyed while no casting state listened to them are dropped here.
        _obstacleSharedData.obstacles.RemoveAll (obj => obj == null);

        if (_obstacleSharedData.obstacles.Count > 0) {
            // For example, a last bird at x = 2 gives -3, which is clamped to -5; a last bird at
            // -7 gives -12, which is kept.
            x = _obstacleSharedData.obstacles [_obstacleSharedData.obstacles.Count - 1].transform.position.x - EnemyObstacleCastingStateController._MIN_SPAWN_X_DIST;
            if (x > EnemyObstacleCastingStateController._SPAWN_START_X) {
                x = EnemyObstacleCastingStateController._SPAWN_START_X;
            }
        }

        // Height is read from VarManager's "Height" value.
        float y = Singleton<VarManager>.Instance.GetVar <float> ("Height") + 5.5f;
        this._SpawnObstacle (x, y);
    }
    
    private void _SpawnObstacle (float x, float y)
    {
        GameObject obstacle = Singleton<ResourceManager>.Instance.InstantiateByName ("BIRD", new Vector3 (x, y, 5.1f), null);
        Singleton<ResourceManager>.Instance.InstantiateByName("POOF", obstacle.transform.position, null);

        Singleton<EventManager>.Instance.DispatchEvent(new PowerUpEvent(PowerUpEvent.BIRD_SPAWNED, null));
        
        _obstacleSharedData.obstacles.Add (obstacle);

        BirdController bird = obstacle.GetComponent <BirdController> ();
        // Subscribed right after spawn so a hit or removal is seen from the first physics step.
        bird.OnHit += _HandleHit;
        bird.OnDestroyed += _HandleObstacleDestroy;
        
        _EventCastDone ();
    }

    private void _HandleHit (BirdController bird)
    {
        // Only OnHit is dropped here; the list entry goes when OnDestroyed follows.
        bird.OnHit -= _HandleHit;
    }
    
    private void _HandleObstacleDestroy (BirdController bird)
    {
        bird.OnDestroyed -= _HandleObstacleDestroy;
        _obstacleSharedData.obstacles.Remove (bird.gameObject);
    }
    
    /// <summary>
    /// "as" yields null for any other shared data type, so this state needs the obstacle variant.
    /// </summary>
    protected EnemyObstacleSharedStateData _obstacleSharedData {
        get {
            return _sharedData as EnemyObstacleSharedStateData;
        }
    }
}
