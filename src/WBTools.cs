/*
 * Static helpers for the Unity transform hierarchy: finding GameObjects and components by name or
 * type, creating a component on a new GameObject, and applying settings to a whole subtree.
 * Searches by name look only at direct children, or walk up parents one level at a time. The
 * recursive helpers visit descendants depth-first.
 */
using System.Collections.Generic;
using UnityEngine;

public class WBTools
{
	public static T FindInChildrenByName <T> (GameObject parent, string name) where T : Component
	{
		// Transform.Find with a plain name checks direct children only; a missing child or
		// component gives null.
		Transform t = parent.transform.Find(name);
		
		if (t != null)
		{
			return t.gameObject.GetComponent<T>();
		}
		
		return null;
	}
	
	public static GameObject FindChildByName (GameObject parent, string name)
	{
		Transform t = parent.transform.Find(name);
		
		if (t != null)
		{
			return t.gameObject;
		}
		
		return null;
	}
	
	public static GameObject FindParentByName (GameObject child, string name)
	{
		Transform parent = child.transform.parent;
		
		if (parent == null || parent.gameObject == null)
		{
			return null;
		}
		
		Debug.Log ("parent.gameObject.name " + parent.gameObject.name);
		if (parent.gameObject.name == name)
		{
			return parent.gameObject;
		}
		
		// Climbs one parent per call until a name matches or the root is passed; the starting
		// object's own name is never compared.
		return FindParentByName (parent.gameObject, name);		
	}
	
	public static GameObject[] GetChildGameObjects (GameObject parent, string name)
	{
		List<GameObject> children = new List<GameObject>();
		if (parent != null)
		{
			foreach(Transform t in parent.transform)
			{
				// A null or empty name selects every direct child.
				if (string.IsNullOrEmpty(name) || name == t.gameObject.name)
				{
					children.Add(t.gameObject);
				}
			}
		}
		return children.ToArray();
	}

	public static GameObject[] GetChildGameObjects (GameObject parent)
	{
		return GetChildGameObjects(parent, string.Empty);
	}
	
	public static T CreateMonoBehaviourObject<T>() where T : Component
	{
		var gameObject = new GameObject();
		gameObject.name = typeof(T).ToString();
		return gameObject.AddComponent<T>();
	}
	
	public static T FindComponentInParent<T>(GameObject child, bool includeChild=false) where T : Component
	{
		if (child != null && (includeChild || child.transform.parent != null))
		{
			// With includeChild the child itself is checked first. Recursive calls never include
			// the child, so the search then moves strictly upward and returns null past the root.
			GameObject parent = includeChild ? child : child.transform.parent.gameObject;
			
			T component = parent.GetComponent<T>();
			
			if (component == null)
			{
				// Search parent
				return FindComponentInParent<T>(parent);
			}
			else
			{
				// Return component from parent
				return component;
			}
		}
		
		return null;
	}
	
	public static List<T> GetComponentsInChildrenRecursively<T>(GameObject parent) where T : Component
	{
		var components = new List<T>();
		var children = GetChildGameObjects(parent);
		foreach(var child in children)
		{
			components.AddRange(child.GetComponents<T>());
			// Depth-first: each child's own components come before its descendants', and the
			// starting object's own components are not included.
			components.AddRange(GetComponentsInChildrenRecursively<T>(child));
		}
		return components;
	}
	
	public static void SetLayerRecursively(GameObject go, int layer)
	{
	    go.layer = layer;
	    
	    for (int i = 0; i < go.transform.childCount; i++)
	    {
	        GameObject child = go.transform.GetChild(i).gameObject;
	        
	        SetLayerRecursively(child, layer);
	    }
	}
	
	public static void AddFontChanger(GameObject go)
	{
		var labels = GetComponentsInChildrenRecursively<UILabel>(go);
		// The root's own labels are added because the recursive search skips the root; each label
		// object gets at most one UIFontChanger.
		labels.AddRange(go.GetComponents<UILabel>());
		
		foreach (var lbl in labels)
		{
			if (lbl.gameObject.GetComponent<UIFontChanger>() == null)
				lbl.gameObject.AddComponent<UIFontChanger>();
		}
	}
}
