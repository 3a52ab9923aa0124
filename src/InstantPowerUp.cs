using UnityEngine;

/// <summary>
/// A power-up that acts where it was picked up, the moment it is tapped, with no cast.
/// </summary>
public class InstantPowerUp : PowerUp
{
	protected bool _instant;
	protected Vector3 _pickupPosition;

	public InstantPowerUp(string id) : base(id)
	{
	}

	public Vector3 pickupPosition {
		set { _pickupPosition = value; }
	}
}
