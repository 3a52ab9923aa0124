/*
 * On click, stores the fixed valueToSet as a float into the variable chosen by varPicker.
 */
using UnityEngine;

public class UIVarSetValueButton : MonoBehaviour {

  public VarPicker varPicker;
  public float valueToSet;

  private void OnClick() {
	Singleton<VarManager>.Instance.SetVar<float>(varPicker.selected, valueToSet);
  }

}
