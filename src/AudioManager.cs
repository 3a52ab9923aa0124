using UnityEngine;

/// <summary>
/// Plays the music and sound effects, unless the settings' MUSIC or SOUND var is off. Sound is a
/// device here: it keeps what plays and logs it.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private string _music;

	private void Awake()
	{
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>("MUSIC", 1));
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>("SOUND", 1));
		Singleton<SaveDataManager>.Instance.RegisterVar("MUSIC");
		Singleton<SaveDataManager>.Instance.RegisterVar("SOUND");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("MUSIC");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("SOUND");
	}

	public void PlayMusic(string musicName)
	{
		// The same music keeps playing instead of restarting.
		if (_music == musicName || Singleton<VarManager>.Instance.GetVar<int>("MUSIC") != 1)
		{
			return;
		}

		_music = musicName;
		Debug.Log("Music: " + musicName);
	}

	public void PlayClip(string clipName, float delay, float pitch, float volume)
	{
		if (Singleton<VarManager>.Instance.GetVar<int>("SOUND") == 1)
		{
			Debug.Log("Sound: " + clipName + " (pitch " + pitch + ", volume " + volume + ")");
		}
	}
}
