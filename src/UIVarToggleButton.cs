using UnityEngine;
using System;

public class UIVarToggleButton : UIVarOutput {

  private UIToggleButton _button;

  protected override void _Init() {
	_button = gameObject.GetComponent<UIToggleButton>();
	if(_button == null) {
	  Debug.Log("UIVarToggleButton needs a UIToggleButton component!");
	} else {
	  // Without a UIToggleButton no handler is hooked and _SetValue would hit a null button.
	  _button.OnSelectedChange += new UIToggleButton.EventHandler(this.handleButtonOnSelectedChange);
	}
	base._Init();
  }
  
  protected override void _Cleanup() {
	base._Cleanup();
	if(_button) {
	  _button.OnSelectedChange -= new UIToggleButton.EventHandler(this.handleButtonOnSelectedChange);
	}
  }
  
  protected override void _SetValue(float val) {
	// Only exactly 1 counts as selected; 0.5 or 2 turn the button off.
	bool state = val == 1f;
	// Only writes when the state differs, so setting it back does not raise another selection
	// change.
	if(_button.selected != state) {
	  _button.selected = state;
	}
  }
  
  private void handleButtonOnSelectedChange(UIToggleButton e) {
	// ignore the next round of var observing events so we don't override ours with ourselves
	_ignoreEvents = true;
	// convert down to an int because it will inevitably be used as an outlet
	Singleton<VarManager>.Instance.SetVar<int>(varPicker.selected, e.selected ? 1 : 0);
	// Cleared straight after the write, so only events raised during this synchronous call are
	// skipped.
	_ignoreEvents = false;
  }
}
