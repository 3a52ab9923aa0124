using UnityEngine;

/// <summary>
/// The game camera: keeps the tower's top and the spawn height in view while a round runs, and
/// zooms out over the whole tower at game over.
/// </summary>
public class ZoomCamera : MonoBehaviour
{
	private const float _SPEED = 3f;

	private Camera _camera;
	private Vector3 _startPosition;
	private float _startSize;
	private bool _gameOver;

	void Awake()
	{
		_camera = GetComponent<Camera>();
		_startPosition = transform.localPosition;
		_startSize = _camera.orthographicSize;
	}

	void LateUpdate()
	{
		SettingsManager settings = Singleton<SettingsManager>.Instance;
		float height = Singleton<VarManager>.Instance.GetVar<float>("Height");
		float size = _startSize;
		float y;
		if (_gameOver) {
			// The whole tower, from its foot to its top, times the zoom factor.
			size = Mathf.Max(_startSize, (height + settings.cameraTopOffset) * 0.5f) * settings.cameraBaskZoomFactor;
			y = _startPosition.y - _startSize + size;
		} else {
			// The view's top stays cameraTopOffset above the spawn height.
			y = Mathf.Max(_startPosition.y, height + settings.brickSpawnOffset + settings.cameraTopOffset - _startSize);
		}
		float t = Mathf.Min(1f, Time.deltaTime * _SPEED);
		Vector3 position = transform.localPosition;
		position.y += (y - position.y) * t;
		transform.localPosition = position;
		_camera.orthographicSize += (size - _camera.orthographicSize) * t;
	}

	public void gameOver()
	{
		_gameOver = true;
	}

	public void Reset()
	{
		_gameOver = false;
		transform.localPosition = _startPosition;
		_camera.orthographicSize = _startSize;
	}
}
