using UnityEngine;

/// <summary>
/// Makes a falling brick blink, visible for ever shorter spells, until it lands; then it is shown
/// again and the behaviour removes itself.
/// </summary>
public class BrickBlinkBehaviour : MonoBehaviour
{
	private Brick _brick;
	private float _visibleTime = 0.6f;
	private float _time;
	private bool _visible = true;

	void Start()
	{
		_brick = GetComponent<Brick>();
	}

	void Update()
	{
		if (_brick == null || _brick.collided) {
			TK2dUtil.ChangeAlphaColor(gameObject, 1f);
			Destroy(this);
			return;
		}
		_time += Time.deltaTime;
		if (_time >= (_visible ? _visibleTime : 0.15f)) {
			_time = 0f;
			_visible = !_visible;
			if (!_visible) _visibleTime = Mathf.Max(0.15f, _visibleTime * 0.85f);
			TK2dUtil.ChangeAlphaColor(gameObject, _visible ? 1f : 0f);
		}
	}
}
