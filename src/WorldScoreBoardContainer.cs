/*
 * Creates one WorldScoreBoard per WorldManager world name inside the Container child, spaced 2000
 * units apart along x. Setting worldIndex slides the container so the board at that index sits at
 * the origin. Because the index is a float, fractional values position the view between boards.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldScoreBoardContainer : MonoBehaviour
{
	/// <summary>
	/// Horizontal distance between neighboring boards, used both for spawning and for scrolling.
	/// </summary>
	private const float _WORLD_SCORE_BOARD_SPACING = 2000f;

	private GameObject _container;
	private Dictionary<string, WorldItemList> _lists;

    #region Property Getters & Setters
    public float worldIndex
    {
        set { _UpdateWorldIndex(value); }
    }
    #endregion
	
	private void Start()
	{
		_container = WBTools.FindChildByName(gameObject, "Container");

		_SpawnScoreBoards();

		// Start centers on the current world immediately after spawning.
		_UpdateWorldIndex(Singleton<WorldManager>.Instance.currentWorldIndex);
	}

	private void OnDestroy()
	{

	}

	private void _SpawnScoreBoards()
	{
		int scoreBoardIndex = 0;

		// create a list for each world
		foreach (var worldName in Singleton<WorldManager>.Instance.worldNames)
		{
			var world = Singleton<WorldManager>.Instance.GetWorldByName(worldName);
			var scoreBoardGO = _SpawnScoreBoard(scoreBoardIndex * _WORLD_SCORE_BOARD_SPACING);
            if (scoreBoardGO != null)
            {
				var worldScoreBoard = scoreBoardGO.GetComponent<WorldScoreBoard>();
                if (worldScoreBoard)
                {
				worldScoreBoard.world = world;
                }
				// The index advances only on a successful spawn, so a failed board leaves no gap.
				scoreBoardIndex++;
			}
			else
			{
				Debug.LogError("WorldItemList for World " + world.id + " could not be instantiated!");
			}
		}
	}

	private GameObject _SpawnScoreBoard(float xPosition)
	{
		var scoreBoardGO = (GameObject)Instantiate(Singleton<ResourceManager>.Instance.GetByName("WorldScoreBoard"));
		if (scoreBoardGO != null)
		{
			scoreBoardGO.transform.parent = _container.transform;
			scoreBoardGO.transform.localScale = Vector3.one;
			scoreBoardGO.transform.localPosition = new Vector3(xPosition, 0);
		}

		return scoreBoardGO;
	}

	private void _UpdateWorldIndex(float worldIndex)
	{
        // Example: worldIndex 1.5 moves the container to x -3000, halfway between the second and
        // third boards.
        _container.transform.localPosition = new Vector3(-worldIndex * _WORLD_SCORE_BOARD_SPACING, 0);
	}
}
