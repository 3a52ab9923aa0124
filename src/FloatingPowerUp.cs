using UnityEngine;

/// <summary>
/// A power-up that drifts across the screen, bobbing around its base height, until it is tapped or
/// has drifted off the other side.
/// </summary>
public class FloatingPowerUp : MonoBehaviour
{
	public float speed = 1f;
	public float bobHeight = 0.5f;
	public float startX = -7f;
	public float endX = 7f;

	[HideInInspector] public PowerUp powerUp;

	private float _baseY;
	private float _time;

	public float baseY {
		set {
			_baseY = value;
			transform.position = new Vector3(startX, _baseY, transform.position.z);
		}
	}

	void Update()
	{
		_time += Time.deltaTime;
		Vector3 position = transform.position;
		position.x += speed * Time.deltaTime;
		position.y = _baseY + Mathf.Sin(_time * 2f) * bobHeight;
		transform.position = position;
		if (position.x > endX) {
			Singleton<PowerUpManager>.Instance.DespawnFloatingPowerup(true);
		}
	}

	void OnTap(TapGesture gesture)
	{
		Singleton<PowerUpManager>.Instance.AcquirePowerUp(this);
	}
}
