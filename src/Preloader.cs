/*
 * Loads the "Game" scene asynchronously, widening a progress bar each frame and hiding the loading
 * UI once loading is done.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour
{
	public UILabel label;
	public UISprite fill;
	public GameObject nguiRoot;

	void Start()
	{
		_LoadLevel("Game");
		_progress = 0.0f;
		ImmersiveMode.AddCurrentActivity();
	}
	
	void _LoadLevel(string name)
	{
		StartCoroutine(_LoadLevelAsync(Application.LoadLevelAsync(name)));
	}
	
	IEnumerator _LoadLevelAsync(AsyncOperation async)
	{
		while(!async.isDone)
		{
			_progress = async.progress;
			
			yield return null;
		}

		nguiRoot.SetActive(false);
	}
	
	float _progress
	{
		set 
		{ 
			float clampedValue = value;
			if(clampedValue > 1.0f)
			{
				clampedValue = 1.0f;
			}
			
			// Progress above 1 is clamped first, so the bar never exceeds 500 wide; at 0.45 it is
			// CeilToInt(225) = 225.
			fill.width = Mathf.CeilToInt(500.0f * clampedValue);
		}
	}
}
