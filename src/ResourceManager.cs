using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds prefabs under Resources by their bare name: the name itself, else each of the folders
/// listed in the inspector, in order.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
	public string[] folders = new string[0];

	private Dictionary<string, string> _paths = new Dictionary<string, string>();

	public string GetResourceByName(string name)
	{
		string path;

		if (_paths.TryGetValue(name, out path))
		{
			return path;
		}

		if (Resources.Load(name) != null)
		{
			path = name;
		}
		else
		{
			foreach (string folder in folders)
			{
				if (Resources.Load(folder + "/" + name) != null)
				{
					path = folder + "/" + name;
					break;
				}
			}
		}

		if (path != null)
		{
			_paths[name] = path;
		}

		return path;
	}

	public bool ResourceExists(string name)
	{
		return GetResourceByName(name) != null;
	}

	public GameObject GetByName(string name)
	{
		string path = GetResourceByName(name);

		if (path == null)
		{
			Debug.LogWarning("ResourceManager: no resource named " + name);
			return null;
		}

		return (GameObject)Resources.Load(path, typeof(GameObject));
	}

	public GameObject InstantiateByName(string name)
	{
		return InstantiateByName(name, Vector3.zero, null);
	}

	public GameObject InstantiateByName(string name, Vector3 position)
	{
		return InstantiateByName(name, position, null);
	}

	/// <summary>
	/// With a parent the position is local to it; without, it is a world position.
	/// </summary>
	public GameObject InstantiateByName(string name, Vector3 position, GameObject parent)
	{
		GameObject prefab = GetByName(name);

		if (prefab == null)
		{
			return null;
		}

		GameObject instance = (GameObject)Instantiate(prefab);

		if (parent != null)
		{
			instance.transform.parent = parent.transform;
			instance.transform.localPosition = position;
		}
		else
		{
			instance.transform.position = position;
		}

		return instance;
	}
}
