/*
 * Captures screenshots by re-rendering marked cameras into an offscreen texture at end of frame
 * and writing the result as a PNG. UpdateCaptureCameras collects each camera carrying
 * ScreenshotCamera, sorted by depth. The capture coroutine refreshes that list and the capture
 * area on every shot, reads the pixels into a kept Texture2D, saves the file and raises
 * screenshotSaved with its path. The texture stays alive until CleanUpScreenshot destroys it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class ScreenshotManager : Singleton<ScreenshotManager>
{
	public event Action<string> screenshotSaved;
	
	/// <summary>
	/// A zero width or height is replaced by the screen size, so the default captures the full
	/// screen.
	/// </summary>
	public Rect captureArea = new Rect(0f, 0f, 0f, 0f);
	
	public const string DEFAULT_FILENAME = "screenshot";
	
	private Texture2D _screenshot;
	private string _screenshotFilePath;
	private Camera[] _captureCameras;
	private bool _initialized;
	
	
	public Texture2D screenshot { get { return _screenshot; } }
	public string screenshotFilePath { get { return _screenshotFilePath; } }
	
	void Start () 
	{
		Init();
	}
	
	public void Init()
	{
		if (_initialized)
		{
			return;
		}
		
		DontDestroyOnLoad(this);
		
		UpdateCaptureCameras();
		_CheckCaptureArea();
		_initialized = true;
	}
	
	public void UpdateCaptureCameras()
	{
		List<Camera> cameraList = new List<Camera>();
		
		foreach(Camera camera in Camera.allCameras)
		{
			if(camera.GetComponent<ScreenshotCamera>() != null)
			{
				cameraList.Add (camera);
			}
		}
		
		// Ascending depth, so lower-depth cameras render first into the shared texture.
		cameraList.Sort( (Camera c1, Camera c2)=>{
			return c1.depth.CompareTo(c2.depth);
		});
		
		_captureCameras = cameraList.ToArray();
	}
	
	public void TakeScreenshot(string filePath = "")
	{
		if(string.IsNullOrEmpty(filePath))
		{
			// The default name adds month, day, two-digit year and time to 'screenshot_' in the
			// persistent data folder.
			filePath = Application.persistentDataPath + "/" + DEFAULT_FILENAME + "_" + DateTime.Now.ToString("MMddyy_HHmmss") + ".png";
		}
		StartCoroutine(_TakeScreenshot(filePath));
	}
	
	public void CleanUpScreenshot()
	{
		Destroy(_screenshot);
		_screenshot = null;
	}
	
	private void _CheckCaptureArea()
	{
		if (captureArea.width <= 0f) captureArea.width = Screen.width;
		if (captureArea.height <= 0f) captureArea.height = Screen.height;
	}
	
	private IEnumerator _TakeScreenshot(string filePath)
	{
		// Waiting for the end of the frame lets the capture run after the frame's rendering has
		// finished.
		yield return new WaitForEndOfFrame();
		
		_CheckCaptureArea();
		UpdateCaptureCameras();
		
		_screenshot = new Texture2D((int)captureArea.width, (int)captureArea.height, TextureFormat.RGB24, false);
		
		RenderTexture rt = new RenderTexture((int)captureArea.width, (int)captureArea.height, 24);
		
		//force rendering on these cameras
		for (int i=0; i < _captureCameras.Length; i++)
		{
			Camera cam = _captureCameras[i];
			cam.targetTexture = rt;
			cam.Render();
			cam.targetTexture = null;
		}
		
		RenderTexture.active = rt;
		// Copies captureArea from the active render texture into the texture, starting at its
		// origin.
		_screenshot.ReadPixels(captureArea, 0, 0);
		_screenshot.Apply();
		RenderTexture.active = null;
		Destroy(rt);
		
		byte[] bytes = _screenshot.EncodeToPNG();
		
		File.WriteAllBytes(filePath, bytes);
		_screenshotFilePath = filePath;
		
		if (screenshotSaved != null)
		{
			screenshotSaved(filePath);
		}
	}
}
