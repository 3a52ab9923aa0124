/*
 * Turns held on-screen buttons and keyboard axes into moves of the falling brick. The public
 * start, stop and rotate methods only set flags, and updateControls, called with the active brick,
 * reads them each time. Rotation flags are one-shot, and the down state is passed to the brick
 * only when it changes.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	public GameFlow gameLogic;
	public BrickManager brickManager;

	private int _prevHorDir;
	private float _prevMoveTime;
	private int _moveCount;
	private bool verKeyDown;

	private int _left;
	private int _right;
	private int _down;
	private int _rotateLeft;
	private int _rotateRight;
	private bool _prevMoveDown;
	
	private void Start()
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
	}
	
	private void OnDestroy()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_SPAWNED,	_HandleBrickSpawned);
		}
	}
	
	private void _HandleBrickSpawned(BaseEvent evt)
	{
		_prevMoveDown = false;
	}
	
	public void updateControls(Brick brick)
	{
		// Button and keyboard inputs add up, so holding both to the right gives 2 and doubles the
		// step.
		int hMove = -_left + _right;
		hMove += (int)Input.GetAxisRaw("Horizontal"); // keyboard
		
		if (hMove != 0)
		{
		    if (hMove != _prevHorDir)
		        _moveCount = 1; // reset move count whenever the direction has changed
		}
		else
		    _moveCount = 0;
		_prevHorDir = hMove;

		float now = Time.realtimeSinceStartup;
		float elapsed = now-_prevMoveTime;
		// Auto-repeat works by count: 1 moves at once, 2 waits the initial delay, and later counts
		// wait the repeat delay. A new direction resets the count to 1, and releasing sets it to
		// 0.
		if (_moveCount == 1 || (_moveCount == 2 && elapsed >= Singleton<SettingsManager>.Instance.brickMoveInitialDelay ||
		                        _moveCount > 2  && elapsed >= Singleton<SettingsManager>.Instance.brickMoveRepeatDelay))
		{
			_prevMoveTime = now;
			brick.moveHorizontally(hMove*Singleton<SettingsManager>.Instance.brickMoveStep);
		    ++_moveCount;
		}
		
		int rotateDir = -_rotateLeft + _rotateRight;
		
		float vInput = Input.GetAxisRaw("Vertical");
		bool moveDown = false;
		if ( _down > 0 )
		{
			moveDown = true;
		}
			
		if ( vInput == -1 ) 
		{
			moveDown = true;
		}
		
		if (vInput == 0)
		{
			verKeyDown = false;
		}
		else
		{
			if (!verKeyDown)
			{
				// Pushing up on the vertical axis rotates right once per press; verKeyDown blocks
				// repeats until the axis returns to 0.
				if (vInput == 1)
				{
					rotateDir = 1;
				}
				verKeyDown = true;
			}
		}
		
		if (rotateDir > 0)
		{
			brick.rotateRight();
		}
		else if (rotateDir < 0)
		{
			brick.rotateLeft();
		}
		
		if ( moveDown != _prevMoveDown )
		{
			// _prevMoveDown is reset to false on each BRICK_SPAWNED event, so a new brick receives
			// setMoveDown(true) if down is already held.
			_prevMoveDown = moveDown;	
			brick.setMoveDown(moveDown);
		}
		
		if (moveDown)
		{
			brick.MoveDown(5.0f);	
		}
		
		_rotateLeft = 0;
		_rotateRight = 0;
	}
	
	public void moveLeftStart()
	{
	    _left = 1;
	}
	
	public void moveLeftStop()
	{
	    _left = 0;
	}

	public void moveRightStart()
	{
	    _right = 1;
	}	
	
	public void moveRightStop()
	{
	    _right = 0;
	}
	
	public void moveDownStart()
	{
	    _down = 1;
	}
	
	public void moveDownStop()
	{
	    _down = 0;
	}
	
	public void rotateLeft()
	{
		_rotateLeft = 1;
	}
	
	public void rotateRight()
	{
		_rotateRight = 1;
	}

	public void deleteCurrentBrick()
	{
		brickManager.NextBrick();
	}

	public void pause()
	{
		gameLogic.pause(false);
	}
}
