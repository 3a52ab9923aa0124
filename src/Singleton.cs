using UnityEngine;

/// <summary>
/// One instance of T per game: the one already in the scene, else a new GameObject carrying it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));

				if (_instance == null)
				{
					GameObject singletonObject = new GameObject(typeof(T).ToString());
					_instance = singletonObject.AddComponent<T>();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// True when an instance lives in the scene; never creates one.
	/// </summary>
	public static bool exists
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}

			return _instance != null;
		}
	}
}
