/*
 * Shows only the brick graphic whose index arrives with each "NextBrick" event. Start hides them
 * all. Each event hides all and then activates brickGraphics[index], but only when the index is 0
 * or more and the container's own active flag is set. A negative index leaves everything hidden.
 */
using UnityEngine;

public class NextBrickGraphic : MonoBehaviour {

    public GameObject[] brickGraphics;
    public GameObject nextBricksContainer;

    private void Start() {
        Singleton<EventManager>.Instance.AddEventListener("NextBrick", HandleVarChanged);
		setAllInvisible ();
    }

    private void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener("NextBrick", HandleVarChanged);    
        }
    }

    private void setAllInvisible() {
        foreach (var graphic in brickGraphics) {
            // Empty array slots are skipped here, though setNextBrick does not skip them.
            if (graphic) {
                graphic.SetActive(false);    
            }
        }
    }

    private void HandleVarChanged(BaseEvent evt) {
        // The event's data must be a VarData<int>.
        setNextBrick((evt.data as VarData<int>).val);
    }

    private void setNextBrick(int index) {
        setAllInvisible();
		if (index >= 0 && nextBricksContainer.activeSelf) {
			brickGraphics [index].SetActive (true);
		}
    }
}
