using UnityEngine;

/// <summary>
/// Counts the colliders currently inside this trigger.
/// </summary>
public class TriggerTest : MonoBehaviour
{
	public int numCollisions;

	void OnTriggerEnter(Collider other)
	{
		numCollisions++;
	}

	void OnTriggerExit(Collider other)
	{
		numCollisions--;
	}
}
