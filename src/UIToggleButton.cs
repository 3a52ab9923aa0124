using UnityEngine;

/// <summary>
/// A button that flips between selected and not on each click, showing selectedObject while
/// selected (from the start); every change is told to OnSelectedChange.
/// </summary>
public class UIToggleButton : MonoBehaviour
{
	public delegate void EventHandler(UIToggleButton button);

	public GameObject selectedObject;

	public event EventHandler OnSelectedChange;

	private bool _selected;

	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			if (selectedObject != null)
			{
				selectedObject.SetActive(_selected);
			}
			if (OnSelectedChange != null)
			{
				OnSelectedChange(this);
			}
		}
	}

	private void Awake()
	{
		if (selectedObject != null)
		{
			selectedObject.SetActive(_selected);
		}
	}

	private void OnClick()
	{
		selected = !_selected;
	}
}
