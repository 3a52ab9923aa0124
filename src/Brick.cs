using UnityEngine;

/// <summary>
/// One brick of the tower. While it is the falling brick it drops at the drop speed and takes the
/// player's moves; on its first collision it lands and is left to the physics.
/// </summary>
public class Brick : MonoBehaviour
{
	private const float _FALLING_VELOCITY = -1f;

	private string _state = "NORMAL";
	private bool _collided;
	private bool _floating;
	private bool _large;
	private bool _tiny;
	private bool _hasLabel;
	private bool _moveDown;
	private float _extraDownSpeed;
	private int _goldenLevel;

	public string state { get { return _state; } }
	public bool collided { get { return _collided; } }
	public bool frozen { get { return _state == "ICE"; } }
	public bool floating { get { return _floating; } set { _floating = value; } }
	public bool large { get { return _large; } set { _large = value; } }
	public bool tiny { get { return _tiny; } set { _tiny = value; } }
	public bool hasLabel { get { return _hasLabel; } set { _hasLabel = value; } }
	public int goldenLevel { get { return _goldenLevel; } }

	/// <summary>
	/// NORMAL, ICE (frozen: the wind leaves it alone) or GOLDEN (data: GoldenBrickStateData).
	/// </summary>
	public void ChangeState(string state, object data = null)
	{
		_state = state;
		GoldenBrickStateData goldenData = data as GoldenBrickStateData;
		_goldenLevel = goldenData != null ? goldenData.level : 0;
	}

	/// <summary>
	/// True while it is the brick coming down, or while a landed brick falls off the tower.
	/// </summary>
	public bool IsFalling()
	{
		return !_collided || rigidbody.velocity.y < _FALLING_VELOCITY;
	}

	public void moveHorizontally(float amount)
	{
		if (_collided) return;
		Vector3 position = transform.position;
		int max = Singleton<SettingsManager>.Instance.maxBrickPosition;
		position.x = Mathf.Clamp(position.x + amount, -max, max);
		transform.position = position;
	}

	public void rotateLeft()
	{
		_Rotate(90f);
	}

	public void rotateRight()
	{
		_Rotate(-90f);
	}

	private void _Rotate(float angle)
	{
		if (_collided || Singleton<VarManager>.Instance.GetVar<int>("RotationAllowed") == 0) return;
		transform.Rotate(new Vector3(0f, 0f, angle));
	}

	public void setMoveDown(bool moveDown)
	{
		_moveDown = moveDown;
	}

	/// <summary>
	/// Pushes the brick down faster for this frame.
	/// </summary>
	public void MoveDown(float speed)
	{
		_extraDownSpeed = speed;
	}

	public float dropSpeed {
		get {
			SettingsManager settings = Singleton<SettingsManager>.Instance;
			float speed = settings.startBrickDropSpeed + settings.increaseDropSpeedAmount * Singleton<VarManager>.Instance.GetVar<int>("BricksInTower");
			speed = Mathf.Min(speed, settings.increasedDropSpeedMax);
			if (_moveDown) speed = Mathf.Max(speed, settings.brickDropSpeedDragDown);
			return speed + _extraDownSpeed + Singleton<VarManager>.Instance.GetVar<float>("DropSpeedSpeedUp");
		}
	}

	void FixedUpdate()
	{
		if (_collided) return;
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3(0f, _floating ? 0f : -dropSpeed, 0f);
		_extraDownSpeed = 0f;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (_collided) return;
		_collided = true;
		rigidbody.useGravity = true;
		rigidbody.velocity = Vector3.zero;
		if (Singleton<BrickManager>.exists) Singleton<BrickManager>.Instance.BrickLanded(this);
	}
}
