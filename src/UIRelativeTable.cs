/*
 * Lays out the active children in a column when repositionNow is set. The work waits until
 * LateUpdate and runs once per request, then onReposition is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks its active children top to bottom by the height of their widgets, then tells
/// onReposition.
/// </summary>
public class UIRelativeTable : MonoBehaviour
{
	public float padding;

	public Action onReposition;

	private bool _repositionNow;

	public bool repositionNow
	{
		set { _repositionNow = value; }
	}

	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					list.Add(child);
				}
			}
			return list;
		}
	}

	private void LateUpdate()
	{
		if (_repositionNow)
		{
			Reposition();
		}
	}

	public void Reposition()
	{
		_repositionNow = false;

		float y = 0f;
		foreach (Transform child in children)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child, child);
			Vector3 position = child.localPosition;
			// Each child's top edge is placed at y. For example, with padding 5 and a first child
			// 40 high, the second child's top lands at -45.
			position.y = y - bounds.max.y;
			child.localPosition = position;
			y -= bounds.size.y + padding;
		}

		if (onReposition != null)
		{
			onReposition();
		}
	}
}
