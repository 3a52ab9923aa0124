/*
 * Ice enemy that registers its own CASTING state, allows one more cast than its level and stops
 * the snow both when set up and when cleaned up.
 */
using UnityEngine;

public class EnemyIce : Enemy {
    public EnemyIce()
    {
    }

    protected override void _Init ()
    {
        base._Init();
        AddStateController("CASTING", gameObject.AddComponent<EnemyIceCastingStateController>());
        // For example, level 2 allows 3 casts.
        _maxCastCount = level + 1;
        Singleton<EventManager>.Instance.DispatchEvent(new ParticleEvent(ParticleEvent.SNOW_STOP, null));
    }
    
    public override void Cleanup (bool natural = true)
    {
        base.Cleanup(natural);
        // On a cleanup that is not natural, the current brick goes back to NORMAL and rests on
        // frame 2 of its "hit" clip, because the clip is stopped right after that frame is set.
        if ((!natural) && (Singleton<BrickManager>.Instance.currentBrick != null)) {
            Brick brick = Singleton<BrickManager>.Instance.currentBrick.GetComponent<Brick>();
            brick.ChangeState("NORMAL", null);
            tk2dSpriteAnimator anim = brick.GetComponent<tk2dSpriteAnimator> ();
            tk2dSpriteAnimationClip clip = anim.GetClipByName ("hit");
            anim.Play (clip);
            anim.SetFrame (2);
            anim.Stop ();
        }

        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.DispatchEvent (new ParticleEvent(ParticleEvent.SNOW_STOP, null));
        }
    }
}
