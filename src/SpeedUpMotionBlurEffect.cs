/*
 * Fades its object from alpha 0.25 to 0 over 0.15 s, pushing it 0.1 further along z on each tween
 * update, then destroys it.
 */
using UnityEngine;

public class SpeedUpMotionBlurEffect : MonoBehaviour {

    void Start () {
        // iTween calls the update and completion methods by name on this object.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.25f, "to", 0,"time", 0.15f, "delay", 0,"includeChildren", false, "onupdate", "OnUpdateTween", "oncomplete", "_DestroyObject", "oncompletetarget", gameObject));
    }

    private void OnUpdateTween (float value)
    {
        Vector3 position = gameObject.transform.position;
        position.z += 0.1f;
        gameObject.transform.position = position;
        TK2dUtil.ChangeAlphaColor (gameObject, value);
    }
    
    private void _DestroyObject ()
    {
        Destroy (gameObject);
    }
}
