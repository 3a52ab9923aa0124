/*
 * Runs the HUD mana meter. Start finds the children, adds a scrolling fill sprite, hides both
 * backgrounds and listens for USE_DEPLETED_MANA. Update scrolls the fill and keeps the depleted
 * background blinking. SetMana stores the old and new values and triggers _UpdateManaMeter, with a
 * 0.5 s delay on an increase and at once otherwise. That method tints the fill, tweens the level
 * height and pulses the label. When the pulse ends, _HandleManaUpdateComplete resets the tint and
 * flashes if the meter is empty.
 */
using System.Collections;
using UnityEngine;

public class ManaMeterController : MonoBehaviour {

    private const string FILL_NEUTRAL_SPRITE = "gph_HUD_mana_fill_purple";
    private const string FILL_ADD_SPRITE = "gph_HUD_mana_fill_green";
    private const string FILL_REMOVE_SPRITE = "gph_HUD_mana_fill_red";
    private const int EMPTY_Y = -135;

    private GameObject _manaFill01;
    private GameObject _manaLevel;
    private GameObject _manaLabel;
    private GameObject _backgroundActive;
    private GameObject _backgroundDepleted;
    private int _mana;
    private int _previousMana;
    private float _blinkTime;
    private float _xMovement = 1.5f;

    private void Start() {
        _manaLevel = WBTools.FindChildByName(gameObject, "ManaMask/ManaLevel");
        _manaLabel = WBTools.FindChildByName(gameObject, "ManaMask/ManaLabel");
        _backgroundActive = WBTools.FindChildByName(gameObject, "BackgroundActive");
        _backgroundActive.SetActive(false);
        _backgroundDepleted = WBTools.FindChildByName(gameObject, "BackgroundDepleted");
        _backgroundDepleted.SetActive(false);
        var manaFillContainer = WBTools.FindChildByName(_manaLevel, "ManaFillContainer");
        _manaFill01 = NGUITools.AddChild(manaFillContainer, Singleton<ResourceManager>.Instance.GetByName("MANA_FILL"));
        // The fill starts at x -256, the low end of the range Update wraps it within.
        _manaFill01.gameObject.transform.localPosition = new Vector3(-256f, -15f, 0f);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.USE_DEPLETED_MANA, _FlashDepleted);
    }

    private void OnDestroy() {
        // This cancels any pending _UpdateManaMeter or _HideDepletedBackground call.
        CancelInvoke();
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.USE_DEPLETED_MANA, _FlashDepleted);
        }
    }

    private void Update() {
        var localPosition = _manaFill01.transform.localPosition;
        // The fill moves 1.5 units every frame, not per second.
        localPosition.x += _xMovement;

        _blinkTime += Time.deltaTime * 20f;
        // The alpha is (sin(t - π/2) + 1) / 2. It is 0 at t = 0 and 1 at t = π. t grows by 20 per
        // second, so one full blink takes about 0.31 s, and _FlashDepleted restarts it from 0.
        _backgroundDepleted.GetComponent<UISprite>().alpha = (Mathf.Sin(_blinkTime - (Mathf.PI / 2f)) + 1f) / 2f;

        // The fill wraps by 512 units, so it stays between -256 and 256. For example, x 257
        // becomes -255.
        if (localPosition.x > 256f) {
            localPosition.x -= 512f;
        }
        _manaFill01.transform.localPosition = localPosition;
    }

    public void SetMana(int mana) {
        // The depleted background is hidden on any new value; a new flash comes only from
        // _HandleManaUpdateComplete or the event.
        _backgroundDepleted.SetActive(false);
        _previousMana = _mana;
        _mana = mana;
        // Only the latest value animates. If mana goes 3 to 5 and then 5 to 7 within 0.5 s, the
        // first call is cancelled and the tween runs from a previous value of 5.
        CancelInvoke("_UpdateManaMeter");
        if (_mana > _previousMana) {
            Invoke("_UpdateManaMeter", 0.5f);
        } else {
            // Equal values also update at once and leave the fill's current sprite untouched.
            _UpdateManaMeter();
        }
    }

    private void _UpdateManaMeter() {
        if (_mana > _previousMana) {
            _manaFill01.GetComponent<UISprite>().spriteName = FILL_ADD_SPRITE;
        }
        if (_mana < _previousMana) {
            _manaFill01.GetComponent<UISprite>().spriteName = FILL_REMOVE_SPRITE;
        }

        // For example, mana 3 with MaxMana 10 gives 0.3, so targetY is 0.7 × -135 = -94.5. Full
        // mana gives 0 and empty gives -135.
        var manaPercentage = (float)_mana / Singleton<VarManager>.Instance.GetVar<int>("MaxMana");
        var targetY = (1f - manaPercentage) * EMPTY_Y;
        
        var tween = new Hashtable();
        tween.Add("y", targetY);
        tween.Add("islocal", true);
        tween.Add("easetype", "easeOutQuad");
        tween.Add("time", 1f);
        iTween.MoveTo(_manaLevel, tween);

        _backgroundActive.SetActive(true);
        // The label jumps to 1.4 and shrinks back to 1 after 0.4 s, over 0.2 s. Its completion at
        // about 0.6 s ends the update while the 1 s level tween is still moving.
        _manaLabel.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
        tween = new Hashtable();
        tween.Add("scale", new Vector3(1f, 1f, 1f));
        tween.Add("time", 0.2f);
        tween.Add("delay", 0.4f);
        tween.Add("islocal", true);
        tween.Add("oncompletetarget", gameObject);
        tween.Add("oncomplete", "_HandleManaUpdateComplete");
        iTween.ScaleTo(_manaLabel, tween);
    }

    private void _HandleManaUpdateComplete() {
        _manaFill01.GetComponent<UISprite>().spriteName = FILL_NEUTRAL_SPRITE;
        _backgroundActive.SetActive(false);

        //flash if depleted
        if (_mana == 0) {
            // The flash fires whenever the value is 0 after an update, including when it was
            // already 0.
            _FlashDepleted(null);
        }
    }

    /// <summary>
    /// The optional argument lets this serve both as an event listener and as a direct call.
    /// </summary>
    private void _FlashDepleted(BaseEvent evt = null) {
        _backgroundDepleted.SetActive(true);
        _blinkTime = 0f;
        // A repeat flash restarts the 1.5 s timer rather than stacking a second hide.
        CancelInvoke("_HideDepletedBackground");
        Invoke("_HideDepletedBackground", 1.5f);
        // The MANA_DEPLETED effect is dispatched only in the GAME state; in other states the
        // background still flashes.
        if (Singleton<StateManager>.Instance.state == StateManager.GAME) {
            Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.MANA_DEPLETED, null));
        }
    }

    private void _HideDepletedBackground() {
        _backgroundDepleted.SetActive(false);
    }
}
