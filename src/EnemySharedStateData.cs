using UnityEngine;

/// <summary>
/// What an enemy's states share: the object that carries the enemy's sprite and its controller.
/// </summary>
public class EnemySharedStateData : SharedStateData
{
	public EnemySharedStateData()
	{
	}

	public GameObject gameObject { get; set; }
}
