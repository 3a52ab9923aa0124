/*
 * Spawns one bird per cast, in a line to the left of the tower top, and tracks the live birds in a
 * list. Each spawn reports the event side of the cast done at once. Destroyed birds drop out of
 * the list. At stop, all handlers are detached, and only a forced stop also destroys the remaining
 * birds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstacle : InGameEvent
{
	private const int _SPAWN_START_X = -5;
	private const int _MIN_SPAWN_X_DIST = 5;

	private List<GameObject> _obstacles;
	private int _obstacleCount;
	private bool _paused;

	protected override void _StartEvent()
	{
		base._StartEvent();
		_obstacles = new List<GameObject>();
	}

	protected override void _StopEvent(bool natural)
	{
		if (_obstacles != null)
		{
			foreach (GameObject obj in _obstacles)
			{
				if(obj != null) {
					BirdController ctrl = obj.GetComponent<BirdController>();
					ctrl.OnHit -= _HandleHit;
					ctrl.OnDestroyed -= _HandleObstaceDestroy;
					// On a natural stop the birds are left in place, only unhooked; a forced stop
					// starts their destruction.
					if (!natural)
					{
						ctrl.InitDestroy();
					}
				}
			}
			_obstacles = null;
		}
	}
	
	protected override void _ExecuteSpell()
	{
		// The first bird appears at x -5; later ones 5 units left of the last bird, never right of
		// -5, e.g. last at -2 gives -7, last at 3 gives -2, clamped to -5.
		float x = _SPAWN_START_X;
		if (_obstacles.Count > 0)
		{
			x = _obstacles[_obstacles.Count - 1].transform.position.x - _MIN_SPAWN_X_DIST;
			if (x > _SPAWN_START_X)
			{
				x = _SPAWN_START_X;
			}
		}
		// Birds appear 5.5 units above the current tower height at z 5.1.
		float y = Singleton<VarManager>.Instance.GetVar<float>("Height") + 5.5f;
		_SpawnObstacle(x, y);
	}

	protected override void _SetMaxBricks()
	{
		_maxCastCount = level;
	}
	
	private void _SpawnObstacle(float x, float y)
	{
		GameObject bird = Singleton<ResourceManager>.Instance.InstantiateByName("BIRD", new Vector3(x, y, 5.1f));
		Singleton<ResourceManager>.Instance.InstantiateByName("POOF", bird.transform.position);
		Singleton<EventManager>.Instance.DispatchEvent(new PowerUpEvent(PowerUpEvent.BIRD_SPAWNED));
		_obstacles.Add(bird);
		BirdController ctrl = bird.GetComponent<BirdController>();
		ctrl.OnHit += _HandleHit;
		ctrl.OnDestroyed += _HandleObstaceDestroy;
		_EventCastDone();
	}

	private void _HandleHit(BirdController bird)
	{
		// Only one hit per bird is handled; the handler detaches itself on the first one.
		bird.OnHit -= _HandleHit;
	}

	private void _HandleObstaceDestroy(BirdController bird)
	{
		bird.OnDestroyed -= _HandleObstaceDestroy;
		_obstacles.Remove(bird.gameObject);
	}
}
