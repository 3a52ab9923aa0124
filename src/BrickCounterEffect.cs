/*
 * Gives the object a short vertical pop each time "BricksInTower" is dispatched. START_GAME only
 * resets the y scale to 1.
 */
using System.Collections;
using UnityEngine;

public class BrickCounterEffect : MonoBehaviour {

    private void Start() {
        Singleton<EventManager>.Instance.AddEventListener("BricksInTower", _HandleVarChanged);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
    }

    private void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener("BricksInTower", _HandleVarChanged);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
        }
    }

    private void _HandleStartGame(BaseEvent evt) {
        var scale = transform.localScale;
        scale.y = 1f;
        transform.localScale = scale;
    }

    private void _HandleVarChanged(BaseEvent evt) {
        // Resetting to 1 first matters because ScaleFrom animates from y 2 back to the current
        // scale. A pop that interrupts an earlier pop at, say, y 1.5 would otherwise come to rest
        // at 1.5.
        var scale = transform.localScale;
        scale.y = 1f;
        transform.localScale = scale;

        var tween = new Hashtable();
        tween.Add("y", 2);
        tween.Add("time", 0.12f);
        tween.Add("easetype", "easeOutQuart");
        iTween.ScaleFrom(gameObject, tween);
    }
}
