/*
 * Empty MonoBehaviour that the obstacle and platform colliders extend.
 */
using UnityEngine;

public class BrickCollider : MonoBehaviour {
	public BrickCollider() {
	}
	void Start () {
	
	}
	
	void Update () {
	
	}
	

}
