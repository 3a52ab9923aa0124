/*
 * Shows a multiplier popup at a screen point. Setting multiplier writes its text. Setting position
 * starts the whole animation: it moves the root to the matching world point, then tweens the
 * "Label" child up and tilts it over about 0.286 s. When the tilt finishes, the label shrinks to
 * nothing and the object destroys itself. Each step is chained through iTween's oncomplete by
 * method name, so position should be set once per popup.
 */
using UnityEngine;

public class GoldenMultiplier : MonoBehaviour {

    private Camera _guiCamera;

    public int multiplier {
        set {
            var multiplierLabel = GetComponentInChildren<UILabel>();
            // For example, 3 gives "3X".
            multiplierLabel.text = value + "X";
        }
    }

    public Vector3 position {
        set {
            _guiCamera = GameObject.Find("GUI/GuiCamera").GetComponent<Camera>();
            // ScreenToWorldPoint uses the z of the given point as the distance in front of the GUI
            // camera.
            transform.position = _guiCamera.ScreenToWorldPoint(value);
            
            var tweenTarget = WBTools.FindChildByName(gameObject, "Label");
            var moveTargetPos = tweenTarget.transform.localPosition;
            moveTargetPos.y += 52.15764f;
            var hash = iTween.Hash(
                "position", moveTargetPos,
                "islocal", true,
                "easetype", "easeOutQuad",
                "time", 0.28647235f);
            iTween.MoveTo(tweenTarget, hash);

            // The root's rotation is reset while the tween rotates the child, so the tilt is
            // relative to an upright popup.
            transform.localRotation = Quaternion.Euler(new Vector3());
            var rotationTarget = new Vector3(0f, 0f, 16f);
            // The int overload of Random.Range excludes its upper bound, so this returns 0 or 1
            // and each tilt direction comes up half the time.
            if (Random.Range(0, 2) == 0) {
                rotationTarget = new Vector3(0f, 0f, -16f);
            }
            hash = iTween.Hash(
                "rotation", rotationTarget,
                "islocal", true,
                "easetype", "easeOutQuad",
                "time", 0.28647235f,
                "oncomplete", "_HandleTweenComplete",
                "oncompletetarget", gameObject);
            // Only the rotation carries the completion callback. The move has the same duration,
            // so both end together.
            iTween.RotateTo(tweenTarget, hash);
        }
    }

    private void _HandleTweenComplete() {
        var tweenTarget = WBTools.FindChildByName(gameObject, "Label");
        var hash = iTween.Hash(
            "scale", new Vector3(),
            "time", 0.25f,
            "delay", 0.12132346f,
            "islocal", true,
            "easetype", "easeInBack",
            "oncomplete", "removeDone",
            "oncompletetarget", gameObject);
        iTween.ScaleTo(tweenTarget, hash);
    }

    /// <summary>
    /// Called by name from the scale tween's oncomplete.
    /// </summary>
    private void removeDone() {
        Destroy(gameObject);
    }
}
