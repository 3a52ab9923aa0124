using UnityEngine;

/// <summary>
/// Music and sound effects. There is no sound device: it keeps what is playing.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private string _music;
	private string _lastClip;

	public string music { get { return _music; } }
	public string lastClip { get { return _lastClip; } }

	public void PlayMusic(string musicName)
	{
		_music = musicName;
	}

	public void PlayClip(string clipName, float delay, float pitch, float volume)
	{
		_lastClip = clipName;
	}
}
