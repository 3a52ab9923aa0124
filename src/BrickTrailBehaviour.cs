using UnityEngine;

/// <summary>
/// Leaves fading ghosts behind a sped-up brick while it falls; removes itself once the brick has
/// landed.
/// </summary>
public class BrickTrailBehaviour : MonoBehaviour
{
	private const float _GHOST_INTERVAL = 0.05f;
	private Brick _brick;
	private float _time;

	void Start()
	{
		_brick = GetComponent<Brick>();
	}

	void Update()
	{
		if (_brick == null || _brick.collided) {
			Destroy(this);
			return;
		}
		_time += Time.deltaTime;
		if (_time >= _GHOST_INTERVAL) {
			_time = 0f;
			GameObject ghost = new GameObject("Ghost");
			ghost.transform.position = transform.position;
			ghost.transform.rotation = transform.rotation;
			ghost.AddComponent<tk2dSprite>();
			ghost.AddComponent<SpeedUpMotionBlurEffect>();
		}
	}
}
