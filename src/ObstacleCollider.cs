/*
 * BrickCollider subclass with empty Start and Update that adds no behaviour.
 */
using UnityEngine;

public class ObstacleCollider : BrickCollider {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
