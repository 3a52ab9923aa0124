/*
 * Writes each incoming float, framed by preFix and postFix, into every tk2dTextMesh on this
 * GameObject, e.g. preFix "x" and value 3 give "x3". The labels are gathered before base
 * initialization runs.
 */
using UnityEngine;

public class UIVarTK2DLabelOutput : UIVarOutput {

  public string preFix = string.Empty;
  public string postFix = string.Empty;
  
  protected tk2dTextMesh[] _labels;

  protected override void _Init() {
	_labels = gameObject.GetComponents<tk2dTextMesh>();
	base._Init();
  }
  
  protected override void _SetValue(float val) {
	_UpdateLabels(val);
  }
  
  protected void _UpdateLabels(float val) {
	foreach(tk2dTextMesh label in _labels) {
	  label.text = preFix + val.ToString() + postFix;
	}
  }

}
