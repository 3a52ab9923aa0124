/*
 * Pops a brick-counter display in on start and scales it back out on request, raising
 * HideCompleted when the shrink finishes so its owner can destroy it. Both directions are iTween
 * scale tweens on x and y only, so z is left untouched.
 */
using UnityEngine;
using System.Collections;

public class BrickCounter : MonoBehaviour {
    public event System.Action HideCompleted;

    void Start() {
        _Show();
    }

    void _Show() {
        gameObject.SetActive(true);
        Vector3 tempScale = transform.localScale;
        tempScale.x = 0;
        tempScale.y = 0;
        transform.localScale = tempScale;

        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("x", 1);
        tweenArgs.Add("y", 1);
        tweenArgs.Add("time", 0.5f);        
        tweenArgs.Add("easetype", "easeOutBack");
        iTween.ScaleTo(gameObject, tweenArgs);
    }

    /// <summary>
    /// Snaps x and y to 1 first so the shrink always starts from full size; with instant both time
    /// and delay are 0, otherwise it waits 1.5 s and then shrinks over 0.5 s.
    /// </summary>
    public void Hide(bool instant = false) {
        Vector3 tempScale = transform.localScale;
        tempScale.x = 1;
        tempScale.y = 1;
        transform.localScale = tempScale;

        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("x", 0);
        tweenArgs.Add("y", 0);
        tweenArgs.Add("time", instant ? 0f : 0.5f);
        tweenArgs.Add("delay", instant ? 0f : 1.5f);
        tweenArgs.Add("easetype", "easeInback");
        tweenArgs.Add("oncomplete", "_HandleHideComplete");
        tweenArgs.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(gameObject, tweenArgs);
    }

    void _HandleHideComplete() {
        if (HideCompleted != null) {
            HideCompleted();
        }
    }

}
