/*
 * On each dispatch of the inspector-chosen event, runs StateChangeMovement.MoveExternal on this
 * object with the configured label and instant flag.
 */
using UnityEngine;

public class ForceStateChangeMovementOnEvent : MonoBehaviour {

    public EventPicker eventName;

    public string label;
    public bool instant;

    private void Start() {
        Singleton<EventManager>.Instance.AddEventListener(eventName.selected, _HandleEvent);
    }

    private void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            // eventName.selected must still hold the value used in Start, or the removal will not
            // match the listener that was added.
            Singleton<EventManager>.Instance.RemoveEventListener(eventName.selected, _HandleEvent);
        }
    }

    private void _HandleEvent(BaseEvent evt) {
        StateChangeMovement.MoveExternal(gameObject, label, instant);
    }
}
