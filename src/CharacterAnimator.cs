/*
 * Chooses which animation a character plays in response to game events and returns it to idle
 * afterwards. It adds a CharacterAnimationController at start and routes every request through
 * _PlayCharacterAnimation, tracking _currentAnimation so that a repeated name is ignored. Cast and
 * action events set _castingSpell, which blocks every other request until an Invoke timer clears
 * it and plays idle. Each play also dispatches a CharacterEvent and arms a one-shot frame event on
 * the outfit animator that triggers the swoosh effect.
 */
using UnityEngine;

public class CharacterAnimator : MonoBehaviour {
    const int _ANIMATION_TRIGGER_BRICK_COUNT = 5;

    private string _currentAnimation = "idle";
    private int _brickCounter;

    private GameObject _swooshEffectObject;

    private CharacterAnimationController _animationController;

    private bool _castingSpell;

    void Start() {
        // Unity runs the added component's Awake inside AddComponent, so its part lookups are done
        // before any play below.
        _animationController = gameObject.AddComponent<CharacterAnimationController>();
        _swooshEffectObject = WBTools.FindChildByName(gameObject, "Swoosh");

        _brickCounter = 0;
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.CHECKPOINT_REACHED, _HandleCheckpointReached);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_ACQUIRED, _HandlePowerUpAcquired);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_USED, _HandlePerkUsed);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.ENEMY_BLOCKER_USED, _HandleEnemyBlockerUsed);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.ZAPP_TUTORIAL_WIZARD, _HandleEnemyBlockerUsed);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEndGame);

        // _currentAnimation already holds "idle" here, so this call returns at the same-name check
        // without dispatching or playing.
        _PlayCharacterAnimation(_currentAnimation, true, true, null);
    }

    void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CHECKPOINT_REACHED, _HandleCheckpointReached);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_ACQUIRED, _HandlePowerUpAcquired);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_USED, _HandlePerkUsed);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.ENEMY_BLOCKER_USED, _HandleEnemyBlockerUsed);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.ZAPP_TUTORIAL_WIZARD, _HandleEnemyBlockerUsed);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEndGame);
        }

        if (_animationController != null) {
            _animationController.AnimationCompleted -= _HandleAnimationCompleted;
        }
    }

    public void Wave() {
        _PlayCharacterAnimation("waving", true, true, null);
    }

    void OnTap(TapGesture gesture) {
        _PlayCharacterAnimation("waving", true, true, "HELLO");
    }

    void _HandleCheckpointReached(BaseEvent evt) {
        _PlayCharacterAnimation("waving", true, true, null);
    }

    void _HandlePowerUpAcquired(BaseEvent evt) {
        _PlayCharacterAnimation("waving", true, true, null);
    }

    void _HandlePerkUsed(BaseEvent evt) {
        // A cast already running keeps its lock and its one release timer.
        if (_castingSpell) return;
        // Play runs before the lock is set because _PlayCharacterAnimation returns early while
        // _castingSpell is true; returnToIdle is false, so the timer ends the cast rather than the
        // clip's completion.
        _PlayCharacterAnimation("cast", false, true, null);
        _castingSpell = true;
        Invoke("_HandleCastDone", 1.0f);
    }

    void _HandleUndoUsed(BaseEvent evt) {
        if (_castingSpell) return;
        _PlayCharacterAnimation("action", false, true, null);
        _castingSpell = true;
        Invoke("_HandleCastDone", 0.6f);
    }

    void _HandleEnemyBlockerUsed(BaseEvent evt) {
        if (_castingSpell) return;
        _PlayCharacterAnimation("action", false, true, null);
        _castingSpell = true;
        Invoke("_HandleCastDone", 0.6f);
    }

    /// <summary>
    /// Clears the lock, then reuses the completion handler to unsubscribe and play idle directly.
    /// </summary>
    void _HandleCastDone() {
        _castingSpell = false;
        _HandleAnimationCompleted();
    }

    void _HandleBrickSpawned(BaseEvent evt) {
        // Counts 1 to 5 and then resets, so the fifth spawn plays action; under a cast lock the
        // animation is skipped but the count still resets.
        _brickCounter++;
        if (_brickCounter >= _ANIMATION_TRIGGER_BRICK_COUNT) {
            _brickCounter = 0;
            _PlayCharacterAnimation("action", true, true, null);
        }
    }

    void _HandleEndGame(BaseEvent evt) {
        _PlayCharacterAnimation("idle", true, true, null);
    }

    void _PlayCharacterAnimation(string animationName, bool returnToIdle = true, bool playWhenAlreadyPlaying = true, string overrideEventName = null) {
        if (_castingSpell) {
            return;
        }

        // Repeats of the current name are dropped, so waving while already waving does nothing,
        // and the event dispatch below is skipped too.
        if (_currentAnimation == animationName) {
            return;
        }

        _currentAnimation = animationName;

        // A tap passes "HELLO" as the event name while still playing the waving clip.
        string eventName = animationName;
        if (overrideEventName != null) {
            eventName = overrideEventName;
        }
        Singleton<EventManager>.Instance.DispatchEvent(new CharacterEvent(CharacterEvent.ANIMATION, eventName)); 

        // Add a frame event to the first sprite animator of the character (should be the body)
        tk2dSpriteAnimator firstAnimator = _animationController.outfitObject.GetComponent<tk2dSpriteAnimator>();
        // Assigned on each play, replacing any earlier handler; HandleAnimationEvent clears it
        // after one frame event.
        firstAnimator.AnimationEventTriggered = HandleAnimationEvent;

        // With returnToIdle the clip's completion returns to idle; otherwise the subscription is
        // removed so the clip's end changes nothing.
        if (returnToIdle) {
            _animationController.AnimationCompleted += _HandleAnimationCompleted;
        } else {
            _animationController.AnimationCompleted -= _HandleAnimationCompleted;
        }

        _animationController.Play(animationName);
    }

    void _HandleAnimationCompleted() {
        _animationController.AnimationCompleted -= _HandleAnimationCompleted;
        // Plays idle straight on the controller, which bypasses the lock and same-name checks and
        // dispatches no CharacterEvent.
        _animationController.Play("idle");
        _currentAnimation = "idle";
    }

    void _PlayCharacterSwoosh() {
        _swooshEffectObject.SetActive(true);
        tk2dSpriteAnimator animator = _swooshEffectObject.GetComponent<tk2dSpriteAnimator>();
        animator.AnimationCompleted = _HandleSwooshAnimationCompleted;
        animator.Play();
    }

    void HandleAnimationEvent(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip clip, int frameNo) {
        // Quickly remove the frame event (so it doesn't get triggered next loop)
        spriteAnimator.AnimationEventTriggered = null;
        _PlayCharacterSwoosh();
    }

    void _HandleSwooshAnimationCompleted(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip spriteAnimationClip) {
        // Clears its own callback and hides the effect until the next frame event reactivates it.
        spriteAnimator.AnimationCompleted = null;
        _swooshEffectObject.SetActive(false);
    }
}
