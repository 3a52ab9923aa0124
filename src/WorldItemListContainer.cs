/*
 * Lays out one WorldItemList per world along the x axis, 2000 units apart, inside a child named
 * Container. The container is moved so the chosen world's list sits at the origin. Lists are keyed
 * by world id; the current one is found through the SelectedWorld variable. A language change
 * refreshes every list's table.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldItemListContainer : MonoBehaviour {
    private const float _WORLD_ITEM_LIST_SPACING = 2000f;

    private GameObject _container;
    private Dictionary<string, WorldItemList> _lists;

    private void Start () {
        _container = WBTools.FindChildByName(gameObject, "Container");

        _SpawnLists();

        // Jumps straight to the current world at start, with no animation.
        _UpdateWorldIndex(Singleton<WorldManager>.Instance.currentWorldIndex);

        Singleton<EventManager>.Instance.AddEventListener("SELECTED_LANGUAGE", new DelegateEventHandler(_HandleLanguageChanged));
    }

    private void OnDestroy() {
        if(Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener("SELECTED_LANGUAGE", new DelegateEventHandler(_HandleLanguageChanged));
        }
    }

    /// <summary>
    /// Takes a float, so fractional values place the view between two lists.
    /// </summary>
    public float worldIndex { set { _UpdateWorldIndex(value); } }

    public WorldItemList currentWorldItemList {
        // Dictionary indexing throws if SelectedWorld names a world with no spawned list.
        get { return _lists[Singleton<VarManager>.Instance.GetVar<string>("SelectedWorld")]; }
    }

    public void UpdateLists() {
        if(_lists != null) {
            foreach(WorldItemList itemList in _lists.Values) {
                itemList.UpdateTable();
            }
        }
    }

    private void _SpawnLists() {
        _lists = new Dictionary<string, WorldItemList>();
        int i = 0;
        // i grows only when a spawn succeeds, so a failed spawn leaves no gap in the spacing.
        foreach(string worldName in Singleton<WorldManager>.Instance.worldNames) {
            World world = Singleton<WorldManager>.Instance.GetWorldByName(worldName);
            GameObject worldItemListGO = _SpawnList(i * _WORLD_ITEM_LIST_SPACING);
            if(worldItemListGO != null) {
                WorldItemList itemList = worldItemListGO.GetComponent<WorldItemList>();
                if(itemList) {
                    itemList.world = world;
                }
                _lists.Add(world.id, itemList);
                i++;
            } else {
                Debug.LogError("WorldItemList for World " + world.id + " could not be instantiated!");
            }
        }
    }
    
    private GameObject _SpawnList(float xPosition) {
        GameObject worldItemList = (GameObject)Instantiate(Singleton<ResourceManager>.Instance.GetByName("WorldItemList"));

        if(worldItemList != null) {
            worldItemList.transform.parent = _container.transform;
            // Reset after parenting so the list keeps unit scale inside the container.
            worldItemList.transform.localScale = Vector3.one;
            worldItemList.transform.localPosition = new Vector3(xPosition, 0, 0);
        }
        return worldItemList;
    }
    
    private void _UpdateWorldIndex(float worldIndex) {
        // Example: index 1.5 moves the container to x −3000, halfway between the second and third
        // lists.
        _container.transform.localPosition = new Vector3(-_WORLD_ITEM_LIST_SPACING * worldIndex, 0f, 0f);
    }
    
    private void _HandleLanguageChanged(BaseEvent e) {
        UpdateLists();
    }
}
