/*
 * Starts a roof shake exactly as BrickDistanceShaker does.
 */
using UnityEngine;

public class RoofShaker : BrickDistanceShaker {
    public override void StartEffect(BaseEvent evt) {
        base.StartEffect(evt);
    }
}
