/*
 * Sums numCollisions over every TriggerTest on this object and its children, found at Start. It
 * returns 0 while none are found.
 */
using UnityEngine;

public class CombinedTrigger : MonoBehaviour {

	public TriggerTest[] children;
	
	// Use this for initialization
	void Start () {
		children = GetComponentsInChildren<TriggerTest>();
	}
	
	public int getCollisions() {
		int returnValue = 0;
		if(children != null) {
			foreach(TriggerTest t in children) {
				returnValue += t.numCollisions;
			}
		}
		return returnValue;
	}
}
