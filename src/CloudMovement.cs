/*
 * Moves the object along world x at speed units per second. If maxDriftDistance is positive, it
 * stops once the object is more than that far from its start x. The default of -1 means it never
 * stops.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {

    public float speed;
    public float maxDriftDistance = -1f;

    private float _startX;
    
    private void Start() {
        _startX = gameObject.transform.position.x;
    }

    private void Update() {
        var pos = gameObject.transform.position;
        pos.x += speed * Time.deltaTime;
        gameObject.transform.position = pos;

        if (maxDriftDistance > 0f) {
            var xDist = Mathf.Abs(_startX - pos.x);
            if (xDist > maxDriftDistance) {
                // Destroy(this) removes only this component, so the object stays where it is and
                // simply stops moving.
                Destroy(this);
            }
        }
    }
}
