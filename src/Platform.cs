using UnityEngine;

public class Platform : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Registers with BrickManager. Unregistering on destroy is skipped if the manager is
		// already gone.
		Singleton<BrickManager>.Instance.AddPlatform( this );	
	}
	
	private void OnDestroy()
	{
		if ( Singleton<BrickManager>.exists)
		{
			Singleton<BrickManager>.Instance.RemovePlatform( this );	
		}
	}	
	
	/// <summary>
	/// Returns the highest world-space collider top among the child pieces. The search starts at 0,
	/// so a platform with no colliders, or one wholly below y = 0, reports 0.
	/// </summary>
	public float GetRealHeight()
	{
		float height = 0.0f;
		// platform may be comprised of multiple platform pieces, set at varying heights, so we need to check all
		BoxCollider[] platformPieces = gameObject.GetComponentsInChildren<BoxCollider>();
		
		foreach( BoxCollider platformPiece in platformPieces )
		{
			float possibleMax = platformPiece.bounds.max.y;
			
			if ( possibleMax > height )
			{
				height = possibleMax;
			}
		}
		
		return height;
	}	
}
