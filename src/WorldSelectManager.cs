using UnityEngine;

/// <summary>
/// The world-select menu's parts; worldIndex scrolls the score boards, the item lists and the
/// floor together.
/// </summary>
public class WorldSelectManager : Singleton<WorldSelectManager>
{
	public GameObject startButton;
	public GameObject shopButton;
	public GameObject settingButtons;
	public WorldScoreBoardContainer worldScoreBoardContainer;
	public WorldItemListContainer worldItemListContainer;
	public WorldSelectFloor floor;

	public float worldIndex
	{
		set
		{
			worldScoreBoardContainer.worldIndex = value;
			worldItemListContainer.worldIndex = value;
			floor.worldIndex = value;
		}
	}
}
