/*
 * Draws a jittering line between two points. It follows startObject and endObject when they are
 * set, and otherwise uses the start and end vectors.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {
	private LineRenderer _line = null;
	
	public GameObject startObject = null;
	public GameObject endObject = null;
	
	public Vector3 start = Vector3.zero;
	public Vector3 end = Vector3.zero;
	
	public int segments;
	public float range;
	public float startWidth;
	public float endWidth;
	
	void Start () 
	{	
		_line = gameObject.AddComponent<LineRenderer>();
		_line.SetVertexCount(segments);
		_line.SetColors(new Color(255, 255, 255), new Color(255, 255, 255));
		_line.material = (Material)Resources.Load("Materials/LightningMat", typeof(Material));
		_line.useWorldSpace = false;
		_line.castShadows = false;
		_line.useLightProbes = false;
		_line.SetWidth(startWidth, endWidth);
	}
	
	void LateUpdate () 
	{
		if (startObject != null)
			start = startObject.transform.position;
		if (endObject != null)
			end = endObject.transform.position;
		
		// Inner vertices sit evenly along the line and are re-jittered by up to range in x and y
		// every frame. With 5 segments they sit at 0.25, 0.5 and 0.75 of the way, while the
		// endpoints stay exact.
		for (int i = 1; i < segments - 1; i++)
		{
		
			
			Vector3 d = Vector3.Lerp(start, end, ((float)i)/(segments - 1));
			
			d.x += Random.Range(-range, range);
			d.y += Random.Range(-range, range);
			
			_line.SetPosition(i, d);
		}
		
		_line.SetPosition(0, start);
		_line.SetPosition(segments - 1, end); 
	}
	
	
}
