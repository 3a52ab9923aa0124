using UnityEngine;

/**
 * Different elements to place a character on.
 */
public class CharacterPosition {

	/// <summary>
	/// The character is lifted one unit along the surface normal so it stands on the surface and
	/// does not sink into it.
	/// </summary>
	private const float _CHARACTER_HEIGHT = 1f;

	public GameObject platform;
	public Vector3 localSurfacePosition;
	public Vector3 localSurfaceNormal;

	/**
	 * Attach the character to the platform and offset a bit.
	 */
	public void placeCharacterOnPlatform(GameObject character) {
		// Parenting makes the character ride along as the brick moves or turns.
		character.transform.parent = platform.transform;
		character.transform.localPosition = localSurfacePosition;
		// Translate uses self space by default, after the parent is set.
		character.transform.Translate(localSurfaceNormal * _CHARACTER_HEIGHT);
		character.transform.up = localSurfaceNormal;
	}

	/**
	 * Get global platform height.
	 */
	public float getPlatformHeight() {
		// World-space height, used to pick the highest platform.
		return platform.transform.TransformPoint(localSurfacePosition).y;
	}

	/**
	 * Get global platform position.
	 */
	public Vector3 getPlatformPosition() {
		return platform.transform.TransformPoint(localSurfacePosition);
	}

	/**
	 * Get global platform position surface normal.
	 */
	public Vector3 getSurfaceNormal() {
		Vector3 point = platform.transform.TransformPoint(localSurfacePosition);
		// Both points are transformed so the result is the world-space normal, scaled by the
		// platform's scale.
		Vector3 pointNormal = platform.transform.TransformPoint(localSurfacePosition + localSurfaceNormal);
		return pointNormal - point;
	}
}
