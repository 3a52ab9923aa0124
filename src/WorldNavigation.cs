/*
 * Shows or hides the previous and next world buttons and turns their clicks into PREV_WORLD and
 * NEXT_WORLD events. Start finds each button, adds a click delegate and picks its movements
 * labelled Show and Hide. _UpdateButtons shows a button only when a world exists in that direction
 * and no unlock animation is pending. It runs only in the MAIN state: world selection and
 * unlock-shown events update instantly, while a state change animates. Each button is optional; a
 * missing one is skipped throughout.
 */
using UnityEngine;

public class WorldNavigation : MonoBehaviour {

    private GameObject _prevButton;
    private UIButtonDelegate _prevButtonDelegate;
    private StateChangeMovement _prevButtonShow;
    private StateChangeMovement _prevButtonHide;
    private GameObject _nextButton;
    private UIButtonDelegate _nextButtonDelegate;
    private StateChangeMovement _nextButtonShow;
    private StateChangeMovement _nextButtonHide;

    private void Start () {
        _prevButton = WBTools.FindChildByName(gameObject, "PrevButton"); 
        if(_prevButton != null) {
            // includeChildren lets clicks on the button's child objects count as clicks on it.
            _prevButtonDelegate = _prevButton.AddComponent<UIButtonDelegate>();
            _prevButtonDelegate.OnClickEvent += _HandlePrevClick;
            _prevButtonDelegate.includeChildren = true;
            // If several movements carry the same label, the last one found is used.
            StateChangeMovement[] prevButtonMovements = _prevButton.GetComponents<StateChangeMovement>();
            foreach(StateChangeMovement movement in prevButtonMovements) {
                if(movement.label == "Show") {
                    _prevButtonShow = movement;
                }
                if(movement.label == "Hide") {
                    _prevButtonHide = movement;
                }
            }
        }
        
        _nextButton = WBTools.FindChildByName(gameObject, "NextButton");
        if(_nextButton != null) {        
            _nextButtonDelegate = _nextButton.AddComponent<UIButtonDelegate>();
            _nextButtonDelegate.OnClickEvent += _HandleNextClick;
            _nextButtonDelegate.includeChildren = true;
            StateChangeMovement[] nextButtonMovements = _nextButton.GetComponents<StateChangeMovement>();
            foreach(StateChangeMovement movement in nextButtonMovements) {
                if(movement.label == "Show") {
                    _nextButtonShow = movement;
                }
                if(movement.label == "Hide") {
                    _nextButtonHide = movement;
                }
            }
        }
        
        Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, new DelegateEventHandler(_HandleStateChange));
        Singleton<EventManager>.Instance.AddEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldSelected));
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.WORLD_UNLOCK_SHOWN, new DelegateEventHandler(this._HandleWorldSelected));
    
        // Sets the buttons for the starting world without animation.
        _HandleWorldSelected(null);
    }

    private void OnDestroy() {
        if(Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldSelected));
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.WORLD_UNLOCK_SHOWN, new DelegateEventHandler(this._HandleWorldSelected));
            Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, new DelegateEventHandler(_HandleStateChange));
        }
        if(_prevButtonDelegate != null) {
            _prevButtonDelegate.OnClickEvent -= _HandlePrevClick;
        }
        if(_nextButtonDelegate != null) {
            _nextButtonDelegate.OnClickEvent -= _HandleNextClick;
        }
    }

    private void _PreviousWorld() {
        if(Singleton<WorldManager>.Instance.hasPreviousWorld) {
            // Only dispatched when a previous world exists, so clicks at the first world do
            // nothing.
            Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.PREV_WORLD, null));
        }
    }
    
    private void _NextWorld() {
        if(Singleton<WorldManager>.Instance.hasNextWorld) {
            Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.NEXT_WORLD, null));
        }
    }

    private void _UpdateButtons(bool instant) {
        World world = Singleton<WorldManager>.Instance.currentWorld;
        // An unlocked world whose unlock hasn't been shown hides both buttons until the unlock is
        // shown.
        bool unlockAnimation = world.unlocked && !world.unlockShown;
        if(_prevButton != null) {
            if(Singleton<WorldManager>.Instance.hasPreviousWorld && !unlockAnimation) {
                // Only re-shows a button that is inactive or not yet at its show position, so
                // repeated events don't restart a finished movement.
                if(!_prevButton.activeSelf || !_prevButtonShow.atTargetPos) {
                    _prevButton.SetActive(true);
                    // The hide movement runs with true before the show movement, so the show
                    // starts from the hide placement.
                    _prevButtonHide.Move(true);
                    _prevButtonShow.Move(instant);
                }
            } else {
                _prevButton.SetActive(false);
            }
        }
        if(_nextButton != null) {
            if(Singleton<WorldManager>.Instance.hasNextWorld && !unlockAnimation) {
                if(!_nextButton.activeSelf || !_nextButtonShow.atTargetPos) {
                    _nextButton.SetActive(true);
                    _nextButtonHide.Move(true);
                    _nextButtonShow.Move(instant);
                }
            } else {
                _nextButton.SetActive(false);
            }
        }
    }

    private void _HandleWorldSelected(BaseEvent evt) {
        // Ignored outside MAIN; the next change back to MAIN updates the buttons.
        if(Singleton<StateManager>.Instance.state != "MAIN") {
            return;
        }
        
        _UpdateButtons(true);
    }
    
    private void _HandleStateChange(BaseEvent evt) {
        if(Singleton<StateManager>.Instance.state != "MAIN") {
            return;
        }
        
        // Entering MAIN animates the buttons in; other states return without touching the buttons.
        _UpdateButtons(false);
    }

    private void _HandlePrevClick(BaseEvent evt) {
        _PreviousWorld();
    }
    
    private void _HandleNextClick(BaseEvent evt) {
        _NextWorld();
    }
}
