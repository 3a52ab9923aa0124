/*
 * Speed-up enemy that allows one more cast than its level. On cleanup it resets the extra drop
 * speed to 0 if VarManager exists.
 */
using UnityEngine;

public class EnemySpeedUp : Enemy {
    public EnemySpeedUp()
    {
    }

    protected override void _Init ()
    {
        base._Init();
        AddStateController ("CASTING", gameObject.AddComponent <EnemySpeedUpCastingStateController> ());
        _maxCastCount = level + 1;
    }
    
    public override void Cleanup (bool natural = true)
    {
        base.Cleanup (natural);
        if (Singleton<VarManager>.exists) {
            Singleton<VarManager>.Instance.SetVar <float> ("DropSpeedSpeedUp", 0f);
        }
    }
}
