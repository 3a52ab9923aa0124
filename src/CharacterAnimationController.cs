/*
 * Drives the Outfit, Mask, Hat and Staff child parts of one character as a unit. Play starts the
 * named clip on every part that has it, and the end of the outfit's clip is forwarded through
 * AnimationCompleted. Children and animators are looked up once in Awake, so the four children
 * must exist by then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Animation controller for a single Wizard
public class CharacterAnimationController : MonoBehaviour {
    public Action AnimationCompleted;

    private GameObject _outfitObject;
    private GameObject _maskObject;
    private GameObject _hatObject;
    private GameObject _staffObject;

    private List<tk2dSpriteAnimator> _mainAnimators;
    
    private GameObject _swooshEffectObject;
    
    bool _castingSpell;

    void Awake() {
        _outfitObject = WBTools.FindChildByName(gameObject, "Outfit");
        _maskObject = WBTools.FindChildByName(gameObject, "Mask");
        _hatObject = WBTools.FindChildByName(gameObject, "Hat");
        _staffObject = WBTools.FindChildByName(gameObject, "Staff");

        _mainAnimators = new List<tk2dSpriteAnimator>();
        _mainAnimators.Add(_outfitObject.GetComponent<tk2dSpriteAnimator>());
        _mainAnimators.Add(_maskObject.GetComponent<tk2dSpriteAnimator>());
        _mainAnimators.Add(_hatObject.GetComponent<tk2dSpriteAnimator>());
        _mainAnimators.Add(_staffObject.GetComponent<tk2dSpriteAnimator>());

        // Only the outfit animator reports completion, so its clip length decides when
        // AnimationCompleted fires; this assignment replaces any earlier handler on that animator.
        _mainAnimators[0].AnimationCompleted = _HandleAnimationCompleted;
    }

    public GameObject outfitObject {
        get { return _outfitObject; }
    }
    
    public void Play(string animationName) {
        foreach (tk2dSpriteAnimator anim in _mainAnimators) {
            // A part with no clip of that name keeps playing whatever it had.
            if (anim.GetClipByName(animationName) != null) {
                anim.Play(animationName);
            }
        }
    }

    void _HandleAnimationCompleted(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip spriteAnimationClip) {
        _OnAnimationCompleted();
    }

    void _OnAnimationCompleted() {
        if (AnimationCompleted != null) {
            AnimationCompleted();
        }
    }
}
