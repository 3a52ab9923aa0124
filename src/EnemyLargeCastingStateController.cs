/*
 * Large casting state. After the shake it makes the current brick heavier (mass 8), floating and
 * large. It then tweens the brick's local scale to 2×2 over 0.8 s after a 0.3 s delay. When the
 * tween completes, floating clears and the cast is reported done.
 */
using System.Collections;
using UnityEngine;

public class EnemyLargeCastingStateController : EnemyBrickCastingStateController {
    public EnemyLargeCastingStateController()
    {
    }

    // PUBLIC METHODS

    public override void Disable (string prevStateName)
    {
        if (_currentBrick != null) {
            // Stopping the scale tween before the base disable keeps _HandleEnlargeComplete from
            // firing for a cast cut short.
            iTween.Stop (_currentBrick.gameObject, "ScaleTo");
        }
        base.Disable (prevStateName);
    }
    
    // PRIVATE METHODS
    public void enlargeBrick ()
    {
        _currentBrick.gameObject.rigidbody.mass = 8.0f;
        _currentBrick.floating = true;
        _currentBrick.large = true;

        Vector3 scale = new Vector3 (2.0f, 2.0f, 1.0f);
        Hashtable tweenHash = new Hashtable();
        tweenHash.Add ("scale", scale);
        tweenHash.Add ("time", 0.8f);
        tweenHash.Add ("delay", 0.3f);
        tweenHash.Add ("islocal", true);
        tweenHash.Add ("oncomplete", "_HandleEnlargeComplete");
        // iTween calls the completion method by name on this state's object.
        tweenHash.Add ("oncompletetarget", gameObject);
        iTween.ScaleTo (_currentBrick.gameObject, tweenHash);
    }
    
    protected override void _HandleBrickShakeDone()
    {
        if (_currentBrick != null) {
            enlargeBrick ();
            // The large-brick shake event is sent alongside the tween, only when a brick exists.
            Singleton<EventManager>.Instance.DispatchEvent (new ShakeEvent(ShakeEvent.START_LARGE_BRICK_SHAKE, null));
        }
    }
    
    private void _HandleEnlargeComplete ()
    {
        _currentBrick.floating = false;
        _EventCastDone ();
    }
}
