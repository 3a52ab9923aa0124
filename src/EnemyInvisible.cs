/*
 * Invisible enemy that registers its own CASTING state. On any cleanup it sets the current brick
 * back to full alpha.
 */
using UnityEngine;

public class EnemyInvisible : Enemy {
    public EnemyInvisible()
    {
    }

    protected override void _Init ()
    {
        base._Init ();
        AddStateController ("CASTING", gameObject.AddComponent<EnemyInvisibleCastingStateController>());
    }
    
    public override void Cleanup (bool natural = true)
    {
        base.Cleanup (natural);
        if (Singleton<BrickManager>.Instance.currentBrick != null) {
            TK2dUtil.ChangeAlphaColor(Singleton<BrickManager>.Instance.currentBrick.gameObject, 1.0f);
        }
    }
}
