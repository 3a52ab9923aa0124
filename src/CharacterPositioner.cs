using UnityEngine;
using System.Collections;

/**
 * Positioner logic.
 */
public class CharacterPositioner : MonoBehaviour {
	
	// the main camera
	private Camera _camera;

	// character initial z - to stick to
	private float _characterZ;

	// positioning settings
	private float _SCAN_DENSITY = 0.5f;
	/// <summary>
	/// The scan starts 3 units below spawn height plus the spawn offset, so a falling spawned brick
	/// above is not hit.
	/// </summary>
	private float _SCAN_OFFSET_Y = -3f;

	// current position
	private CharacterPosition _currentPosition;

	// -- filtering settings --
	private float _REQUIRED_SPACE_ABOVE_PLATFORM = 4f;
	/// <summary>
	/// Degrees away from the nearest right angle that a platform may be tilted and still count as
	/// standing ground.
	/// </summary>
	private float _MAX_OBJECT_ROTATION = 15f;
	private float _MAX_VELOCITY = 0.6f;
	private float _MAX_ANGULAR_VELOCITY = 0.2f;

	/**
	 * Get the camera initially.
	 */
	void Start () {
		// IMPORTANT: assume default initial camera angle
		_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		_characterZ = transform.position.z;

		// register to events
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
	}

	/**
	 * On destroy stuff.
	 */
	void OnDestroy() {
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
		}
	}

	/**
	 * Check the character position every frame.
	 */
	void Update () {
		if (_currentPosition != null) {
			// The current spot is run through the same filters; once it fails them, a new spot is
			// searched for each frame.
			ArrayList fakeArrayList = new ArrayList();
			fakeArrayList.Add(_currentPosition);
			fakeArrayList = filterPositions(fakeArrayList);
			if (fakeArrayList.Count == 0) { findNewPosition(); }
		} else {
			findNewPosition();
		}
	}

	/**
	 * Find a new position for the character.
	 */
	private void findNewPosition() {

		// get a list of valid new positions
		ArrayList possiblePositions = findPositionsAtTop();
		possiblePositions = filterPositions(possiblePositions);

		// pick the highest one
		CharacterPosition highestPosition = null;
		foreach (CharacterPosition position in possiblePositions) {
			if (highestPosition == null || (highestPosition.getPlatformHeight() < position.getPlatformHeight())) {
				highestPosition = position;
			}
		}

		// if found, use it
		if (highestPosition != null) {
			highestPosition.placeCharacterOnPlatform(gameObject);
			_currentPosition = highestPosition;
		}

		  // else, just abandon the idea =(
		// (keep same position as current)
		else {
			Vector3 newPosition = new Vector3();
			newPosition.x = 6;
			// Fallback: float at x=6, 3 units above the Height var, world aligned and not parented
			// to anything.
			newPosition.y += Singleton<VarManager>.Instance.GetVar<float>("Height") + 3f;
			newPosition.z = _characterZ;

			// fix - not as before, but stick to the world :)
			gameObject.transform.parent = null;
			gameObject.transform.position = newPosition;
			gameObject.transform.up = Vector3.up;

			_currentPosition = null;
		}
	}

	/**
	 * Find all possible character positions at the top of the world.
	 */
	private ArrayList findPositionsAtTop() {
		ArrayList foundPositions = new ArrayList();

		// scan world from left to right
		float worldMax = _camera.orthographicSize * (Screen.width * 1.0f / Screen.height);
		float worldMin = -worldMax;
		float ypos = Singleton<VarManager>.Instance.GetVar<float>("Height") + Singleton<SettingsManager>.Instance.brickSpawnOffset + _SCAN_OFFSET_Y;
		float zpos = transform.position.z;

		// cache last found object to avoid checking same platform twice
		GameObject lastFoundObject = null;

		// iterate!
		while (worldMin < worldMax) {

			// ray cast down
			RaycastHit info;
			// Casts one ray every 0.5 units; each platform is added once for each run of next hits
			// on it.
			if (Physics.Raycast(new Ray(new Vector3(worldMin, ypos, zpos), Vector3.down), out info)) {

				// if we didn't find anything or we found a new platform
				if (!lastFoundObject || lastFoundObject != info.collider.gameObject) {

					// create a position and add to list
					CharacterPosition position = new CharacterPosition();
					position.platform = info.collider.gameObject;
					// The point is stored in the platform's local space so it stays correct as the
					// brick moves.
					position.localSurfacePosition = info.collider.transform.InverseTransformPoint(info.point);
					position.localSurfaceNormal = info.normal;
					foundPositions.Add(position);

					// mark last found
					lastFoundObject = info.collider.gameObject;
				}
			}
			worldMin += _SCAN_DENSITY;
		}

		// return
		return foundPositions;
	}

	/**
	 * Filter positions to see which is the best move/
	 */
	private ArrayList filterPositions(ArrayList positions) {
		ArrayList acceptedPositions = positions;

		// filter by type
		acceptedPositions = filterPositionsByType(acceptedPositions);

		// filter by space above
		acceptedPositions = filterPositionsBySpaceAbovePlatform(acceptedPositions);

		// filter by orientation
		acceptedPositions = filterPositionsByOrientation(acceptedPositions);

		// return
		return acceptedPositions;
	}

	/**
	 * Dummy just filter all positions 
	 */
	private ArrayList filterPositionsByType(ArrayList positions) {
		ArrayList acceptedPositions = new ArrayList();
		foreach (CharacterPosition position in positions) {
			acceptedPositions.Add(position);
		}
		return acceptedPositions;
	}

	/**
	 * Filter positions by which are available to stand - keep positions that
	 * have ample space above them but remove overhangs.
	 */
	private ArrayList filterPositionsBySpaceAbovePlatform(ArrayList positions) {
		ArrayList acceptedPositions = new ArrayList();
		foreach (CharacterPosition position in positions) {
			RaycastHit info;
			// Anything within 4 units above the point rejects it, so overhangs and covered spots
			// are dropped.
			if (!Physics.Raycast(new Ray(position.getPlatformPosition(), Vector3.up), out info, _REQUIRED_SPACE_ABOVE_PLATFORM)) {
				acceptedPositions.Add(position);
			}
		}
		return acceptedPositions;
	}

	/**
	 * Filter positions by orientation and remove bricks that are weirdly oriented.
	 */
	private ArrayList filterPositionsByOrientation(ArrayList positions) {
		ArrayList acceptedPositions = new ArrayList();
		foreach (CharacterPosition position in positions) {
			float z;

			// calculate the remainder for nearest 90 degrees angle
			z = position.platform.transform.rotation.eulerAngles.z;
			// For example z=100 gives rem 10 and min 10, so it passes; z=45 gives min 45, so it is
			// rejected.
			float rem = Mathf.Abs(z) % 90;

			// clamp it between the two edges, calculating the min
			float min = Mathf.Min(rem, 90 - rem);

			// rotation shouldn't ever exceed the max
			if (min < _MAX_OBJECT_ROTATION) {
				acceptedPositions.Add(position);
			}
		}
		return acceptedPositions;
	}

	/**
	 * Filter positions by velocity - currently doesn't work well.
	 */
	private ArrayList filterPositionsByVelocity(ArrayList positions) {
		ArrayList acceptedPositions = new ArrayList();
		foreach (CharacterPosition position in positions) {

			// only process cubes - too much trouble with any other shapes!
			if (position.platform.name == "Cube") {
				// Expects the Rigidbody two levels above the Cube collider; the three checks pass
				// only for slow, hardly turning bodies.
				Rigidbody rb = position.platform.transform.parent.parent.GetComponent<Rigidbody>();
				if (rb) {
					if (rb.velocity.magnitude < _MAX_VELOCITY) {
						if (rb.angularVelocity.magnitude < _MAX_ANGULAR_VELOCITY) {
							acceptedPositions.Add(position);
						}
					}
				}
			}
		}
		return acceptedPositions;
	}

	/**
	 * Find a new position and drop to it - we don't want to wait till the player pokes the character
	 */
	private void _HandleBrickSpawned(BaseEvent evt) {
		findNewPosition();
	}
}
