/*
 * Drives one world's scrolling list panel. Setting world rebinds world events and rebuilds the
 * list. A rebuild first animates the background down to _TABLE_MARGIN, then builds the menu
 * contents when that animation completes. Either the mission and diploma items or the unlock text
 * and rewards are built. When the table repositions, its measured bounds animate the background
 * height. Each height step resizes the panel clip region using the bottom margin captured in
 * _Init. It also owns the remove-ads button, shown only while that purchase variable exists and is
 * false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WorldItemList : MonoBehaviour {

    /// <summary>
    /// Padding added to the measured table height, and the collapsed height a rebuild animates to
    /// first.
    /// </summary>
    private const float _TABLE_MARGIN = 80f;
    /// <summary>
    /// Smaller padding used when a diploma seal is visible, since the clip region then gains 42
    /// units of its own.
    /// </summary>
    private const float _TABLE_MARGIN_DIPLOMA = 38.0f;

    public event Action<World> MissionFinishedForWorld;

    private World _world;

    private bool _initialized;

    private GameObject _background;
    private UISprite _backgroundSprite;
    private UIPanel _listPanel;
    /// <summary>
    /// Fixed gap between the clip region's bottom and the background's bottom; each height step
    /// subtracts it to size the clip.
    /// </summary>
    private float _listPanelBottomMargin;
    private UIDelegateButton _removeAdsDelegateButton;
    
    private SubMenu _subMenu;
    private UIRelativeTable _subMenuTable;

    private List<MissionRenderer> _missionRenderers;

    private Color _LOCKED_LABEL_COLOR   = new Color(0.73725489f, 0.13725491f, 0.29019609f);
    private Color _UNLOCKED_LABEL_COLOR = new Color(0.29019609f, 0.03137255f, 0.00392157f);

    // The current world for this list
    public World world {
        get { return _world; }
        // Assigning a world unbinds the old world's events, binds the new one's and starts a
        // rebuild.
        set { _HandleWorldChange(value); }
    }

    public MissionRenderer[] missionRenderers {
        // Returns a copy, so callers can't change the tracked list.
        get { return _missionRenderers.ToArray(); }
    }
    
    private void Start () {
        if(!_initialized) {
            _Init();
        }
    }

    /// <summary>
    /// Unhooks everything _Init and _HandleWorldChange hooked. EventManager removals are skipped if
    /// that singleton is already gone.
    /// </summary>
    private void OnDestroy() {
        if(_world != null) {
            _world.Completed -= this._HandleWorldStatusUpdated;
            _world.Failed -= this._HandleWorldStatusUpdated;
            if (Singleton<EventManager>.exists) {
                Singleton<EventManager>.Instance.RemoveEventListener(_world.id + "UnlockShown", new DelegateEventHandler(this._HandleWorldUnlockShown));
                Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.LEVEL_UP_COMPLETED, new DelegateEventHandler(this._HandleWorldLevelUpComplete));
            }
        }
        // Added in _Init, with or without a world.
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(EffectEvent.SHOW_DIPLOMA, new DelegateEventHandler(this._HandleShowDiploma));
            Singleton<EventManager>.Instance.RemoveEventListener("wa_iap_remove_ads", new DelegateEventHandler(this._HandleUpdateRemoveAdsButton));
        }
        if(_subMenuTable) {
            _subMenuTable.onReposition -= this._HandleTableUpdate;
        }
        if(_removeAdsDelegateButton != null) {
          _removeAdsDelegateButton.Release -= this._HandleRemoveAds;
        }
    }
    
    /// <summary>
    /// Safe to call repeatedly. Start, _UpdateTable and _AnimateTableHeightTo all call it first, so
    /// a world set before Start still finds its children.
    /// </summary>
    private void _Init() {
        if(_initialized) {
            return;
        }
        
        _background         = WBTools.FindChildByName(gameObject, "ScrollBackground");
        _backgroundSprite   = _background.GetComponent<UISprite>();
        
        GameObject removeAdsButton = WBTools.FindChildByName(gameObject, "RemoveAdsButton");
        _removeAdsDelegateButton = removeAdsButton.AddComponent<UIDelegateButton>();
        // The button only gets a click handler while the purchase variable exists and is false;
        // otherwise it is hidden unhooked.
        if(Singleton<VarManager>.Instance.HasVar("wa_iap_remove_ads") && !Singleton<VarManager>.Instance.GetVar<bool>("wa_iap_remove_ads")) {
          _removeAdsDelegateButton.Release += this._HandleRemoveAds;
        } else {
          removeAdsButton.SetActive(false);
        }

        _listPanel          = WBTools.FindInChildrenByName<UIPanel>(gameObject, "ListPanel");
        
        // Calculate the space at the bottom between the panel and the background of the list background.
        // This is done for all states because it's nec. for the opening and closing movement
        float bgYPos         = _background.transform.localPosition.y;
        float bgHeight       = _backgroundSprite.height;
        float panelYPos      = _listPanel.transform.localPosition.y;
        float startRegionH   = _listPanel.baseClipRegion.w;
        // Example: background height 600 at y 50, clip height 400, panel y 30 gives 600 − 50 −
        // (400 − 30) = 180.
        _listPanelBottomMargin = bgHeight - bgYPos - (startRegionH - panelYPos);
        
        _subMenu            = _listPanel.gameObject.GetComponentInChildren<SubMenu>();
        _subMenuTable       = _subMenu.gameObject.GetComponent<UIRelativeTable>();

        // Registered with or without a world, which is why OnDestroy removes these outside its
        // world check.
        Singleton<EventManager>.Instance.AddEventListener(EffectEvent.SHOW_DIPLOMA, new DelegateEventHandler(this._HandleShowDiploma));
        Singleton<EventManager>.Instance.AddEventListener("wa_iap_remove_ads", new DelegateEventHandler(this._HandleUpdateRemoveAdsButton));

        _initialized = true;
    }
    
    public void UpdateTable() {
        _UpdateTable();
    }
    
    private void _UpdateTable() {
        if(!_initialized) {
            _Init();
        }

        // Collapses the background to the margin; the onComplete callback named here then rebuilds
        // the contents at the small size.
        _AnimateTableHeightTo(_TABLE_MARGIN, "_UpdateTableContents");
    }
    
    private void _AnimateTableHeightTo(float targetHeight, string onComplete = "") {
        if(!_initialized) {
            _Init();
        }
        
        // Stops any running height tween so two tweens never write the height at once.
        iTween.Stop(gameObject);

        Hashtable tweenProps = new Hashtable();
        tweenProps.Add("from", _backgroundSprite.height);
        tweenProps.Add("to", targetHeight);
        tweenProps.Add("time", 0.3f);
        tweenProps.Add("easetype", iTween.EaseType.easeOutExpo);
        tweenProps.Add("islocal", true);
        // iTween calls back by method name on gameObject, so renaming _HandleTableHeightUpdate or
        // _UpdateTableContents silently breaks the animation.
        tweenProps.Add("onupdate", "_HandleTableHeightUpdate");
        tweenProps.Add("onupdatetarget", gameObject);
        // With no onComplete, the tween only resizes; _HandleTableUpdate uses this so its resize
        // doesn't start another rebuild.
        if(!string.IsNullOrEmpty(onComplete)) {
            tweenProps.Add("oncomplete", onComplete);
            tweenProps.Add("oncompletetarget", gameObject);
        }
        iTween.ValueTo(gameObject, tweenProps);
    }
    
    /// <summary>
    /// Applies one tween step: the sprite height becomes the truncated value, and the clip region
    /// follows it.
    /// </summary>
    private void _HandleTableHeightUpdate(float value) {
        _backgroundSprite.height = (int)value;

        float panelYPos      = _listPanel.transform.localPosition.y;
        // Example: value 600, panel y 30, margin 180 gives a clip height of 450.
        float newClipHeight  = value + panelYPos - _listPanelBottomMargin;

        // Addidtional space if a diploma seal is present at the bottom of the list
        DiplomaRenderer dipRend = _subMenuTable.GetComponentInChildren<DiplomaRenderer>();
        if(dipRend != null && dipRend.sealVisible) {
            float bottomSpaceForDiplomaSeal = 42f;
            if(newClipHeight > bottomSpaceForDiplomaSeal)
                newClipHeight += bottomSpaceForDiplomaSeal; //only if list is non-empty
        }

        Vector4 clipRegion = _listPanel.baseClipRegion;
        clipRegion.w = newClipHeight;
        // Centering the region at minus half its height keeps its top edge at the panel origin, so
        // it grows and shrinks downward only.
        clipRegion.y = -newClipHeight/2;
        _listPanel.baseClipRegion = clipRegion;
        
    }

    private void _UpdateTableContents() {
        if(world == null) {
            return;
        }
        // Hooks the reposition callback only while the table is empty, so the handler that sizes
        // the background to the contents is attached once.
        if(_subMenuTable.children.Count <= 0) {
            _subMenuTable.onReposition += this._HandleTableUpdate;
        }
        
        // Missions and the diploma appear only after the unlock has also been shown; an unlocked
        // but unshown world still gets the unlock view.
        if(world.unlocked && world.unlockShown) {
            // a world is completed and unlocked
            MenuGroup menuGroup = Singleton<WorldManager>.Instance.GetMenuGroup(world.id);
            if(menuGroup == null) {
                menuGroup = new MenuGroup("Missions", -1);
            
                menuGroup.AddMenuItem(new MenuDivider(world.id, "RedLargeDivider"));

                int missions = 0;
                if(Singleton<MissionManager>.Instance.GetMissionByVarName(world.id + "ActiveMission1") != null) {
                    menuGroup.AddMenuItem(new ActiveMission(world.id + "ActiveMission1", "ActiveMission"));
                    missions += 1;
                }
                if(Singleton<MissionManager>.Instance.GetMissionByVarName(world.id + "ActiveMission2") != null) {
                    menuGroup.AddMenuItem(new ActiveMission(world.id + "ActiveMission2", "ActiveMission"));
                    missions += 1;
                }
                if(Singleton<MissionManager>.Instance.GetMissionByVarName(world.id + "ActiveMission3") != null) {
                    menuGroup.AddMenuItem(new ActiveMission(world.id + "ActiveMission3", "ActiveMission"));
                    missions += 1;
                }
                // When none of the three mission slots has a mission, a completion text is added
                // instead.
                if(missions <= 0) {
                    // Completed Description
                    menuGroup.AddMenuItem(new MenuTextItem(LanguageManager.Gets("WORLD_COMPLETEDDESCRIPTION").Replace("{CURRENT_WORLD_NAME}", world.GetName()), "TextItem"));
                }
                menuGroup.AddMenuItem(new DiplomaItem(world.id, "BricksEarned"));
                
                _subMenu.CreateSubMenu(menuGroup);

                // Renderers are only re-collected when the group is built here; the reuse branch
                // keeps the previous list.
                _UpdateMissionRenderers();
            } else {
                _subMenu.CreateSubMenu(menuGroup);
            }
        } else {
            // unlocked and not shown, or locked
            MenuGroup menuGroup = new MenuGroup("UnlockWorld", -1);
            if(!world.unlocked) {
                menuGroup.AddMenuItem(new MenuDivider("WORLD_LOCKED", "RedLargeDivider"));
            } else {
                menuGroup.AddMenuItem(new MenuDivider("WORLD_UNLOCKED", "RedLargeDivider"));
            }
            
            // Finds the id of the world listed directly before this one in worldNames.
            string previousWorldId = string.Empty;
            foreach(string worldId in Singleton<WorldManager>.Instance.worldNames) {
                if (worldId == world.id) {
                    break;
                }
                previousWorldId = worldId;
            }

            World previousWorld = Singleton<WorldManager>.Instance.GetWorldByName(previousWorldId);
            if(!world.unlocked) {
                menuGroup.AddMenuItem(new ColoredMenuTextItem(LanguageManager.Gets("WORLD_LOCKEDDESCRIPTION").Replace("{PREVIOUS_WORLD_NAME}", previousWorld.GetName()).Replace("{CURRENT_WORLD_NAME}", world.GetName()), _LOCKED_LABEL_COLOR, "ColoredTextItem"));
            } else {
                menuGroup.AddMenuItem(new ColoredMenuTextItem(LanguageManager.Gets("WORLD_UNLOCKEDDESCRIPTION").Replace("{PREVIOUS_WORLD_NAME}", previousWorld.GetName()).Replace("{CURRENT_WORLD_NAME}", world.GetName()), _UNLOCKED_LABEL_COLOR, "ColoredTextItem"));
            }
            
            // Show rewards from the level the world is currently on.
            WorldLevel rewardLevel = previousWorld.currentLevel;
            if(world.unlocked && !world.unlockShown) {  // at its last level -> show previous rewards
                rewardLevel = previousWorld.previousLevel;
            }
            if(rewardLevel.effects != null) {
                // There is the possibility that the level has no unlocking effects at any level, so we need to check if its not null
                foreach(VarTarget varTarget in rewardLevel.effects) {
                    WorldUnlockItem worldUnlockItem = new WorldUnlockItem(varTarget.varName, "WorldUnlockItem");
                    // Each reward item carries the world's unlocked flag, so locked and freshly
                    // unlocked worlds show the same items in different states.
                    worldUnlockItem.unlocked = world.unlocked;
			        menuGroup.AddMenuItem(worldUnlockItem);
		        }
            }
            
            _subMenu.CreateSubMenu(menuGroup);
        }
        // Runs after every rebuild so the newly created items also get the font changer.
        WBTools.AddFontChanger(gameObject);
    }
    
    //----
    // Missions
    //----
    
    private void _UpdateMissionRenderers() {
        // Old renderers are unhooked and destroyed before the list is rebuilt from the submenu's
        // current children.
        if(_missionRenderers != null)
            _CleanUpMissionRenderers();
        _missionRenderers = new List<MissionRenderer>(_subMenu.gameObject.GetComponentsInChildren<MissionRenderer>());
        if(_missionRenderers != null) {
            foreach(MissionRenderer missionRenderer in _missionRenderers)
                missionRenderer.OnNoNewMissionAvailable += this._HandleNoNewMissionAvailable;
        }
    }
    
    private void _CleanUpMissionRenderers() {
        if(_missionRenderers != null) {
            MissionRenderer[] missionRenderers = _missionRenderers.ToArray(); // Copying. May not be optimal but prevents INVALIDOPERATION exception on remove()
            foreach(MissionRenderer missionRenderer in missionRenderers)
                _CleanUpMissionRenderer(missionRenderer);
        }
    }
    
    /// <summary>
    /// Unhooks, untracks and destroys one renderer; a null renderer is ignored.
    /// </summary>
    private void _CleanUpMissionRenderer(MissionRenderer missionRenderer) {
        if(missionRenderer != null) {
            missionRenderer.OnNoNewMissionAvailable -= this._HandleNoNewMissionAvailable;
            if(_missionRenderers.Contains(missionRenderer))
                _missionRenderers.Remove(missionRenderer);
            // Destroy only takes effect later in the frame. Deactivating first hides the renderer
            // now and keeps it out of GetComponentsInChildren, which skips inactive objects.
            missionRenderer.gameObject.SetActive(false);
            Destroy(missionRenderer.gameObject);
        }
    }

    //----
    // Event Handlers
    //----

    private void _HandleNoNewMissionAvailable(MissionRenderer missionRenderer) {
        // If renderers remain, the table only repositions; once the last one is gone, the whole
        // list is rebuilt.
        _CleanUpMissionRenderer(missionRenderer);

        if(_missionRenderers.Count > 0) {
            _subMenuTable.repositionNow = true;
        } else {
            _UpdateTable();
        }
    }

    private void _HandleShowDiploma(BaseEvent evt) {
        // Re-applies the current height so the clip region picks up the seal's extra space once
        // the diploma appears.
        _HandleTableHeightUpdate(_backgroundSprite.height);
    }
    
    private void _HandleWorldStatusUpdated(Objective obj) {
        _UpdateTable();
    }
    
    private void _HandleWorldLevelUpComplete(BaseEvent evt) {
        // Only after the world's final level is done: every tracked mission is finished and its
        // renderer removed, then the list is rebuilt.
        if(_world.finalLevelCompleted && _missionRenderers != null && _missionRenderers.Count > 0) {
            // Get out the mission that should have finished with this World's last levelup
            MissionRenderer[] missionRenderers = _missionRenderers.ToArray();
            foreach(MissionRenderer missionRenderer in missionRenderers) {
                Mission mission = missionRenderer.mission;
                _CleanUpMissionRenderer(missionRenderer);
                Singleton<MissionManager>.Instance.FinishMission(mission);
            }
            _UpdateTable();
        }
    }
    
    private void _HandleTableUpdate() {
        // Measures the table's bounds relative to the background, then animates the background to
        // that height plus padding. Example: bounds height 500 give 538 with a visible seal, 580
        // without.
        Bounds size = NGUIMath.CalculateRelativeWidgetBounds(_background.transform, _subMenuTable.transform); // Hint: We use NGUI.Math.calculateRelativeWidgetBounds because the
                                                                                                       // Unity Standard calculate mechanism doesnt work with UIWidgets
        Vector3 newSize = _backgroundSprite.localSize;

        DiplomaRenderer dipRend = _subMenuTable.GetComponentInChildren<DiplomaRenderer>();
        if(dipRend != null && dipRend.sealVisible) {
            newSize.y = size.size.y + _TABLE_MARGIN_DIPLOMA;
        } else {
            newSize.y = size.size.y + _TABLE_MARGIN;
        }
        
        _AnimateTableHeightTo(newSize.y);
    }
    
    private void _HandleWorldUnlockShown(BaseEvent evt){
        _UpdateTable();
    }
    
    /// <summary>
    /// Syncs the button with the purchase variable. The handler is added only when the button goes
    /// from hidden to shown, so it is never added twice, and it is removed whenever the button is
    /// hidden.
    /// </summary>
    private void _HandleUpdateRemoveAdsButton(BaseEvent evt) {
      if(_removeAdsDelegateButton != null) {
        bool showRemoveAdsButton = Singleton<VarManager>.Instance.HasVar("wa_iap_remove_ads") && !Singleton<VarManager>.Instance.GetVar<bool>("wa_iap_remove_ads");
        bool buttonWasShown = _removeAdsDelegateButton.gameObject.activeSelf;
        _removeAdsDelegateButton.gameObject.SetActive(showRemoveAdsButton);
        if(showRemoveAdsButton && !buttonWasShown) {
          _removeAdsDelegateButton.Release += this._HandleRemoveAds;
        } else if(!showRemoveAdsButton) {
          _removeAdsDelegateButton.Release -= this._HandleRemoveAds;
        }
      }
    }
    
    private void _HandleRemoveAds(UIDelegateButton uiDelegateButton, object data)
    {
    	// Clicks outside the MAIN state do nothing.
    	if( Singleton<StateManager>.Instance.state == "MAIN" )
    	{
    		Singleton<PopupManager>.Instance.openPopup("RemoveAds", false);
    	}
    }
    
    /// <summary>
    /// Needs a non-null world: the new world's events are subscribed without a check.
    /// </summary>
    private void _HandleWorldChange(World worldIn) {
        if(_world != null) {
            _world.Completed -= this._HandleWorldStatusUpdated;
            _world.Failed -= this._HandleWorldStatusUpdated;
            Singleton<EventManager>.Instance.RemoveEventListener(_world.id + "UnlockShown", new DelegateEventHandler(this._HandleWorldUnlockShown));
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.LEVEL_UP_COMPLETED, new DelegateEventHandler(this._HandleWorldLevelUpComplete));
        }

        _world = worldIn;

        _world.Completed += this._HandleWorldStatusUpdated;
        _world.Failed += this._HandleWorldStatusUpdated;
        Singleton<EventManager>.Instance.AddEventListener(_world.id + "UnlockShown", new DelegateEventHandler(this._HandleWorldUnlockShown));
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.LEVEL_UP_COMPLETED, new DelegateEventHandler(this._HandleWorldLevelUpComplete));
        
        _UpdateTable();
    }
}
