/*
 * Plays the zap sequence on timers. At 0.3 s after enable come the electrocuted clip and ZAPPED.
 * At 1 s later a dark half-size poof appears over the enemy, with the scorched blink clip and
 * ZAPPED_POOF. At 0.5 s later the enemy is set to MOVE_OUT. Enable only schedules this, so the
 * whole sequence takes 1.8 s.
 */
using UnityEngine;

public class EnemyZappedStateController : EnemyStateController {
    public EnemyZappedStateController ()
    {
    }
    protected override void _Init ()
    {
        base._Init ();
    }
    
    // PUBLIC METHODS
    
    public override void Enable (string prevStateName, object data = null)
    {
        // Invoke uses method names, so renaming the timed methods silently breaks the chain.
        Invoke ("_Electrocute", 0.3f);
    }
    
    public override void Disable (string prevStateName)
    {
        base.Disable (prevStateName);
    }
    
    // PRIVATE METHODS

    private void _Electrocute ()
    {
        tk2dSpriteAnimator anim = _enemySharedData.gameObject.GetComponent <tk2dSpriteAnimator> ();

        // The enemy with id "EnemyLarge" gets its own large clip; all others share the plain one.
        if (_enemy.enemyData.id == "EnemyLarge") {
            anim.Play ("EnemyElectrocutedLarge");
        } else {
            anim.Play ("EnemyElectrocuted");
        }

        Singleton<EventManager>.Instance.DispatchEvent (new EnemyEvent (EnemyEvent.ZAPPED, null));
        Invoke ("_SetScorched", 1f);
    }

    private void _SetScorched ()
    {
        GameObject poofObject = Singleton<ResourceManager>.Instance.InstantiateByName ("POOF", Vector3.zero, _enemySharedData.gameObject);
        Singleton<EventManager>.Instance.DispatchEvent (new EnemyEvent (EnemyEvent.ZAPPED_POOF, null));
        
        // The poof is parented to the enemy, then placed at its origin at half size.
        poofObject.transform.localPosition = Vector3.zero;
        poofObject.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
        // Channels given as 0–255 values divided by 255 into Unity's 0–1 color range.
        poofObject.GetComponent <tk2dSprite> ().color = new Color (22.0f / 255.0f, 32.0f / 255.0f, 47.0f / 255.0f, 1.0f);

        tk2dSpriteAnimator anim = _enemySharedData.gameObject.GetComponent <tk2dSpriteAnimator> ();

        if (_enemy.enemyData.id == "EnemyLarge") {
            anim.Play ("EnemyScorchedLargeBlink");
        } else {
            anim.Play ("EnemyScorchedBlink");
        }

        Invoke ("_MoveOut", 0.5f);
    }

    private void _MoveOut()
    {
        _enemy.state = "MOVE_OUT";
    }

    private void _HandleExplosionCompleted (PoofController poofController)
    {
		poofController.animationCompleted -= _HandleExplosionCompleted;
        _enemy.state = "MOVE_OUT";
    }
}
