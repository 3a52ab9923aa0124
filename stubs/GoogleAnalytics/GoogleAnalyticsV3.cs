// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3 component: records and logs the
// sessions started and the screens logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public bool sessionStarted;
	public List<string> screens = new List<string>();

	public void StartSession()
	{
		sessionStarted = true;
		Debug.Log("GoogleAnalyticsV3: StartSession");
	}

	public void LogScreen(string title)
	{
		screens.Add(title);
		Debug.Log("GoogleAnalyticsV3: LogScreen " + title);
	}
}
