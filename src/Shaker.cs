/*
 * Jitters a set of target objects around their recorded initial local positions for a set time,
 * then restores them and reports completion. Init sets the amount and duration and clears the
 * targets, and StartEffect arms the timer. UpdateEffect, called each frame, moves the targets
 * until the time runs out.
 */
using System;

using UnityEngine;

public class Shaker : GraphicalEffect {    
    protected Vector2 _shakeAmount;
    protected float _duration;
    protected float _timeLeft;

    public void Init(Vector2 shakeAmount, float duration) {
        _shakeAmount = shakeAmount;
        _duration = duration;
        _targetObjects = null;
        _timeLeft = 0;
        _initialPositions = null;
    }

    public override void StartEffect(BaseEvent evt) {
        _timeLeft = _duration;
    }

    public override void StopEffect() {
        _timeLeft = 0;
        _PlaceAtInitialPositions();
    }

    public override void UpdateEffect() {
        _timeLeft -= Time.deltaTime;
        

        // A negative duration shakes indefinitely until StopEffect is called; with 0.5 s and 0.1 s
        // frames, for example, it shakes for about five frames, then restores the targets and
        // fires completion.
        if (_timeLeft > 0 || _duration < 0) {
            _PlaceAtRandomPositions();
        } else {
            StopEffect();
            OnEffectCompleted();
        }
    }

    protected virtual void _PlaceAtRandomPositions() {
        // One offset per frame is shared by all targets, so they move together.
        float xPosDelta = UnityEngine.Random.Range(-_shakeAmount.x, _shakeAmount.x);
        float yPosDelta = UnityEngine.Random.Range(-_shakeAmount.y, _shakeAmount.y);

        for (int i = 0; i < _targetObjects.Count; i++) {
            // Targets destroyed mid-shake are skipped.
            if (_targetObjects[i] != null) {
                Vector3 pos = _initialPositions[_targetObjects[i]];
                pos.x += xPosDelta;
                pos.y += yPosDelta;
                _targetObjects[i].transform.localPosition = pos;
            }
        }
    }

    protected virtual void _PlaceAtInitialPositions() {
        for (int i = 0; i < _targetObjects.Count; i++) {
            // Targets destroyed mid-shake are skipped here too.
            if (_targetObjects[i] != null) {
                Vector3 pos = _initialPositions[_targetObjects[i]];
                _targetObjects[i].transform.localPosition = pos;
            }
        }
    }
}
