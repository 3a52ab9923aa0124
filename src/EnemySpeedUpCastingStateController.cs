/*
 * After the brick shake, sets the extra drop speed to 3 and adds a trail behaviour to the current
 * brick, then reports the cast done.
 */
using UnityEngine;

public class EnemySpeedUpCastingStateController : EnemyBrickCastingStateController {
    public EnemySpeedUpCastingStateController()
    {
    }

    private tk2dSpriteAnimator _animatedSprite;
    /// <summary>
    /// Stored as the float value "DropSpeedSpeedUp", which EnemySpeedUp's cleanup resets to 0.
    /// </summary>
    private int _dropSpeedIncrease = 3;
    
    protected override void _HandleBrickShakeDone()
    {
        Singleton<VarManager>.Instance.SetVar <float> ("DropSpeedSpeedUp", _dropSpeedIncrease);
        _currentBrick.gameObject.AddComponent <BrickTrailBehaviour>();
        _EventCastDone ();
    }
}
