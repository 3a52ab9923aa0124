/*
 * Activates the GameObject only when the value is exactly 1; inverse flips this.
 */
using UnityEngine;

public class UIVarVisibleToggle : UIVarOutput {

  public bool inverse;

  protected override void _SetValue(float val) {
	bool active = val == 1;
	if(inverse) {
	  active = !active;
	}
	gameObject.SetActive(active);
  }

}
