/*
 * Carries the shake amount and duration for the named shake groups and hands them to each Shaker
 * it initialises through Init.
 */
using UnityEngine;

public class ShakerData<T> : GraphicalEffectData<T> where T : Shaker {

    protected Vector2 _shakeAmount;
    protected float _duration;

    public ShakerData(string[] shakeGroupNames, Vector2 shakeAmount, float duration, bool overrideCurrentEffect = false) : base(shakeGroupNames, overrideCurrentEffect) {
        _shakeAmount = shakeAmount;
        _duration = duration;
    }

    protected override void _InitEffect(Effect effect) {
        Shaker shaker = effect as Shaker;
        shaker.Init(_shakeAmount, _duration);
    }
}
