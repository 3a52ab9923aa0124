using UnityEngine;

/// <summary>
/// Plays the music and sound effects, unless the settings' MUSIC or SOUND var is off; the music
/// stops when MUSIC goes off and the last requested one plays when it is back on. Sound is a
/// device here: it keeps what plays and logs it.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private string _music;
	private bool _musicPlaying;

	private void Awake()
	{
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>("MUSIC", 1));
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>("SOUND", 1));
		Singleton<SaveDataManager>.Instance.RegisterVar("MUSIC");
		Singleton<SaveDataManager>.Instance.RegisterVar("SOUND");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("MUSIC");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("SOUND");
		Singleton<EventManager>.Instance.AddEventListener("MUSIC", _HandleMusicChanged);
	}

	public void PlayMusic(string musicName)
	{
		// The same music keeps playing instead of restarting.
		if (_musicPlaying && _music == musicName)
		{
			return;
		}

		_music = musicName;
		_musicPlaying = Singleton<VarManager>.Instance.GetVar<int>("MUSIC") == 1;
		if (_musicPlaying)
		{
			Debug.Log("Music: " + musicName);
		}
	}

	private void _HandleMusicChanged(BaseEvent evt)
	{
		if (Singleton<VarManager>.Instance.GetVar<int>("MUSIC") == 1 && _music != null)
		{
			PlayMusic(_music);
		}
		else if (_musicPlaying)
		{
			_musicPlaying = false;
			Debug.Log("Music: stopped");
		}
	}

	public void PlayClip(string clipName, float delay, float pitch, float volume)
	{
		if (Singleton<VarManager>.Instance.GetVar<int>("SOUND") == 1)
		{
			Debug.Log("Sound: " + clipName + " (pitch " + pitch + ", volume " + volume + ")");
		}
	}
}
