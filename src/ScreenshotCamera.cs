/*
 * Empty marker component; ScreenshotManager renders only cameras that carry it.
 */
using UnityEngine;

public class ScreenshotCamera : MonoBehaviour 
{
	void Start () 
	{
	    
	}
}
