/*
 * Shows one page indicator for the selected world. The child indicators are collected once and
 * sorted left to right by local x. Each world selection then activates only the indicator whose
 * sorted position equals the current world index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWorldPagination : MonoBehaviour {

  private List<GameObject> _pageIndicators;

  private void Start() {
	_pageIndicators = new List<GameObject>(WBTools.GetChildGameObjects(gameObject, "PageIndicatorWhite"));
	// sort by X position
	_pageIndicators.Sort(delegate(GameObject p1, GameObject p2){ 
	  return p1.transform.localPosition.x.CompareTo(p2.transform.localPosition.x);});
	
	Singleton<EventManager>.Instance.AddEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldSelected));
	_HandleWorldSelected(null);
  }
  
  private void OnDestroy() {
	if(Singleton<EventManager>.exists) {
	  Singleton<EventManager>.Instance.RemoveEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldSelected));
	}
  }
  
  private void _HandleWorldSelected(BaseEvent evt) {
	int curWorldIndex = Singleton<WorldManager>.Instance.currentWorldIndex;
	
	for(int i = 0; i < _pageIndicators.Count; i ++) {
	  // If the world index is at or past the indicator count, every indicator is hidden.
	  _pageIndicators[i].SetActive(i == curWorldIndex);
	}
  }

}
