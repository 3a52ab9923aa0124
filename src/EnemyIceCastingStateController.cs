/*
 * Ice casting state that starts snow when enabled. After the brick shake it puffs a poof over the
 * current brick, switches the brick to ICE with the "hitFrozen" clip and stops it floating. Only
 * then is the cast reported done, so with no current brick this state signals nothing.
 */
using UnityEngine;

public class EnemyIceCastingStateController : EnemyBrickCastingStateController {
    public EnemyIceCastingStateController()
    {
    }
    // PUBLIC METHODS
    
    public override void Enable (string prevStateName, object data = null)
    {
        base.Enable (prevStateName, data);
        Singleton<EventManager>.Instance.DispatchEvent (new ParticleEvent(ParticleEvent.SNOW_START, null));
    }
    
    // PRIVATE METHODS
    
    private void FreezeBrick (Brick brick)
    {
        brick.ChangeState ("ICE", null);

        tk2dSpriteAnimator anim = brick.gameObject.GetComponent <tk2dSpriteAnimator> ();

        if (anim != null) {
            tk2dSpriteAnimationClip clip = anim.GetClipByName ("hitFrozen");
            anim.Play (clip);
        }

        brick.floating = false;
        _EventCastDone ();
    }
    
    protected override void _HandleBrickShakeDone()
    {
        if (_currentBrick != null) {
            Singleton<ResourceManager>.Instance.InstantiateByName ("POOF", _currentBrick.transform.position, null);
            FreezeBrick (_currentBrick);
        }
    }
}
