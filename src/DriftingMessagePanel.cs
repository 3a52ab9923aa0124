/*
 * Drives a two-line message panel whose content slides in, may drift, and slides out. StartMoveIn
 * places the content 15 units left of the local origin and tweens it to the origin. While drifting
 * is set, Update pushes it right in world space. StartMoveOut tweens it on to 15 units right of
 * where it is. The start of each tween dispatches a show or hide EffectEvent, choosing the menu
 * variant when inMenu was set. _hidden records whether the last call was a move-out.
 */
using System.Collections;
using UnityEngine;

public class DriftingMessagePanel : MonoBehaviour {
    
    private const float _OFFSET_X_HIDDEN = -15f;

    public UILabel message1Label;
    public UILabel message2Label;

    private bool _hidden;
    private bool _drifting;
    private Vector3 _originalTargetPosition;

    public GameObject content;
    public float moveInTime = 0.4f;
    public float moveOutTime = 0.3f;
    private bool _inMenu;

    /// <summary>
    /// Write-only; read only by the move start handlers to pick which event to dispatch.
    /// </summary>
    public bool inMenu {
        set { _inMenu = value; }
    }

    private void Awake() {
    }

    private void Update() {
        if (_drifting) {
            var pos = content.transform.position;
            // 0.5 world units per second, not scaled by deltaTime-independent factors or by the
            // parent, so the local x change depends on parent scale.
            pos.x += 0.5f * Time.deltaTime;
            content.transform.position = pos;
        }
    }

    private void OnDestroy() {
        iTween.Stop(content);
    }

    public void SetMessages(string text1, string text2) {
        message1Label.text = text1;
        message2Label.text = text2;
    }

    public void StartMoveIn(GameObject onCompleteTarget, string onCompleteMethodName, float delay = 0f) {
        // The target is always the local origin, so _originalTargetPosition is (0,0,0) after any
        // move-in, and also before one by default.
        var targetPos = new Vector3();
        _originalTargetPosition = targetPos;
        var startPos = targetPos;
        // On first show the content jumps to x -15; after a move-out it is put back there from the
        // right.
        if (!_hidden) {
            startPos.x += _OFFSET_X_HIDDEN;
            content.transform.localPosition = startPos;
        } else {
            content.transform.localPosition = new Vector3(_OFFSET_X_HIDDEN, 0f, 0f);
        }
        // The content is activated before the tween so it is visible for the whole slide,
        // including any delay.
        content.SetActive(true);

        var tween = new Hashtable();
        tween.Add("islocal", true);
        tween.Add("position", targetPos);
        tween.Add("time", moveInTime);
        tween.Add("delay", delay);
        tween.Add("easeType", "easeInOutQuad");
        // The onstart callback runs on this panel, while the caller's completion callback runs on
        // the object it passes in.
        tween.Add("onstart", "_HandleMoveInStarted");
        tween.Add("onstarttarget", gameObject);
        tween.Add("oncomplete", onCompleteMethodName);
        tween.Add("oncompleteTarget", onCompleteTarget);

        iTween.MoveTo(content, tween);
        
        // _hidden is cleared as soon as the tween is queued, not when it finishes.
        _hidden = false;
    }

    private void _HandleMoveInStarted() {
        if (_inMenu) {
            Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.SHOW_DRIFTING_MESSAGE_IN_MENU, null));
        } else {
            Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.SHOW_DRIFTING_MESSAGE, null));
        }
    }

    public void StartMoveOut(GameObject onCompleteTarget = null, string onCompleteMethodName = null, float delay = 0f) {
        // Stopping the content's tweens first lets a move-out interrupt a move-in still in
        // progress.
        iTween.Stop(content);
        var curPos = content.transform.localPosition;
        var targetPos = curPos;
        // Clamping to the resting x makes the slide always end at least 15 right of it. For
        // example, an interrupted move-in at x -6 goes to 15, and content drifted to x 2 goes to
        // 17.
        if (targetPos.x < _originalTargetPosition.x) {
            targetPos.x = _originalTargetPosition.x;
        }
        targetPos.x -= _OFFSET_X_HIDDEN;

        var tween = new Hashtable();
        tween.Add("islocal", true);
        tween.Add("position", targetPos);
        tween.Add("time", moveOutTime);
        tween.Add("delay", delay);
        tween.Add("easeType", "easeInBack");
        tween.Add("onstart", "_HandleMoveOutStart");
        tween.Add("onstartTarget", gameObject);
        // A completion callback is attached only when both a target and a non-empty method name
        // are given.
        if (onCompleteTarget != null && !string.IsNullOrEmpty(onCompleteMethodName)) {
            tween.Add("oncompleteTarget", onCompleteTarget);
            tween.Add("oncomplete", onCompleteMethodName);
        }

        iTween.MoveTo(content, tween);

        // Set immediately, so a StartMoveIn called during this slide sees the panel as hidden.
        _hidden = true;
    }

    public bool drifting {
        get { return _drifting; }
        set { _drifting = value; }
    }

    private void _HandleMoveOutStart() {
        if (_inMenu) {
            Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.HIDE_DRIFTING_MESSAGE_IN_MENU, null));
        } else {
         Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.HIDE_DRIFTING_MESSAGE, null));   
        }
        // Drifting stops only when the move-out tween actually starts, so during the delay the
        // content keeps drifting.
        _drifting = false;
    }
}
