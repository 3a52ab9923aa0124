/*
 * Large enemy: base setup plus its own CASTING state.
 */
using UnityEngine;

public class EnemyLarge : Enemy {
    public EnemyLarge()
    {
    }

    protected override void _Init ()
    {
        base._Init ();
        AddStateController ("CASTING", gameObject.AddComponent<EnemyLargeCastingStateController>());
    }
}
