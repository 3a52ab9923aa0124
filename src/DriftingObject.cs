/*
 * Moves the object right along world x at a random speed fixed at Start, while drifting is true,
 * which is its default.
 */
using UnityEngine;

public class DriftingObject : MonoBehaviour {

    private const float _DRIFT_FACTOR_MIN = 0.25f;
    private const float _DRIFT_FACTOR_MAX = 0.4f;
    private float _driftFactor;
    
    private bool _drifting = true;

    private void Start() {
        // The float overload of Random.Range can return any value from 0.25 to 0.4, both ends
        // included.
        _driftFactor = Random.Range(_DRIFT_FACTOR_MIN, _DRIFT_FACTOR_MAX);
    }

    private void Update() {
        if (_drifting) {
            var pos = transform.position;
            pos.x += _driftFactor * Time.deltaTime;
            transform.position = pos;    
        }
    }

    public bool drifting {
        get { return _drifting; }
        set { _drifting = value; }
    }
}
