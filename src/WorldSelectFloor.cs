using UnityEngine;

/// <summary>
/// The ground of the world-select menu: one WorldRenderer per world, spacing apart along x,
/// scrolled so the selected world is in view.
/// </summary>
public class WorldSelectFloor : MonoBehaviour
{
	public WorldRenderer[] worldRenderers = new WorldRenderer[0];
	public float spacing = 20f;

	private void Start()
	{
		for (int i = 0; i < worldRenderers.Length; i++)
		{
			worldRenderers[i].world = Singleton<WorldManager>.Instance.GetWorldByName(Singleton<WorldManager>.Instance.worldNames[i]);
			worldRenderers[i].UpdateUnlockedState();
		}
		worldIndex = Singleton<WorldManager>.Instance.currentWorldIndex;
	}

	public WorldRenderer currentWorldRenderer
	{
		get { return worldRenderers[Singleton<WorldManager>.Instance.currentWorldIndex]; }
	}

	public float worldIndex
	{
		set { transform.localPosition = new Vector3(-spacing * value, transform.localPosition.y, transform.localPosition.z); }
	}
}
