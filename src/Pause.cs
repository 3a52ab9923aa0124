/*
 * Pause popup that switches the game state to PAUSE, fills a submenu for the current world, and
 * may show a banner ad; closing restores the old state and hides the ad. When the world has its
 * own menu group, that group is shown; otherwise a missions menu is built on the spot. The scroll
 * background is resized to fit the submenu table now and on every table reposition, and _Cleanup
 * removes that subscription.
 */
using UnityEngine;

public class Pause : BasePopup
{
	private const float _TABLE_MARGIN = 80.0f;
	private const float _TABLE_MARGIN_DIPLOMA = 38.0f;

	
	private string _prevState;
	private GameObject _background;
	private UISprite _backgroundSprite;
	private UIRelativeTable _subMenuTable;
	
	private bool _diplomaVisible;

	public override void HandlePopupOpened()
	{
		base.HandlePopupOpened();
		
		
		_background = WBTools.FindChildByName(gameObject, "ScrollBackground");
		_backgroundSprite = _background.GetComponent<UISprite>();

		
		_subMenuTable = WBTools.FindChildByName( gameObject, "Table" ).GetComponent<UIRelativeTable>();
		_subMenuTable.onReposition += _HandleTableUpdate;
		SubMenu subMenu = gameObject.GetComponentInChildren<SubMenu>();
		
		World world = Singleton<WorldManager>.Instance.currentWorld;
		MenuGroup menuGroup = Singleton<WorldManager>.Instance.GetMenuGroup(world.id);
		
		// Saved before the state is overwritten, so HandlePopupClose can put back whatever state
		// was active.
		_prevState = Singleton<StateManager>.Instance.state;
		Singleton<StateManager>.Instance.state = "PAUSE";
		
		
		if ( menuGroup == null )
		{
			MenuGroup missionMenu = new MenuGroup("Missions", -1);
			
			missionMenu.AddMenuItem( new MenuDivider(world.id, "RedLargeDivider" ) );
			
			int missionCount = 0;
			
			// Each of the three mission slots is listed only if a mission exists for the var
			// world.id plus ActiveMission plus the slot number.
			if ( Singleton<MissionManager>.Instance.GetMissionByVarName( world.id + "ActiveMission1" ) != null )
			{
				missionMenu.AddMenuItem( new ActiveMission(world.id + "ActiveMission1", "ActiveMission") );
				missionCount++;
			}
			
			if ( Singleton<MissionManager>.Instance.GetMissionByVarName( world.id + "ActiveMission2" ) != null )
			{
				missionMenu.AddMenuItem( new ActiveMission(world.id + "ActiveMission2", "ActiveMission") );
				missionCount++;
			}
			
			if ( Singleton<MissionManager>.Instance.GetMissionByVarName( world.id + "ActiveMission3" ) != null )
			{
				missionMenu.AddMenuItem( new ActiveMission(world.id + "ActiveMission3", "ActiveMission") );
				missionCount++;
			}
			
			// With no active mission, a completion text naming the world is shown instead; the
			// diploma item is added in both cases.
			if ( missionCount <= 0 )
			{
				missionMenu.AddMenuItem( new MenuTextItem( LanguageManager.Gets("WORLD_COMPLETEDDESCRIPTION").Replace("{CURRENT_WORLD_NAME}", world.GetName()), "TextItem" ) );
			}
			
			missionMenu.AddMenuItem( new DiplomaItem( world.id, "BricksEarned" ) ); 
			subMenu.CreateSubMenu(missionMenu);	
		}
		else
		{
			subMenu.CreateSubMenu(menuGroup);
		}
		
		
		// Called once here so the background fits the freshly built menu before any reposition
		// event.
		_HandleTableUpdate();
		
		WBTools.AddFontChanger(gameObject);	
		WBTools.SetLayerRecursively(subMenu.gameObject, gameObject.layer);
		
		_ShowAd();
	}
	
	protected override void _Cleanup()
	{
		base._Cleanup();
		
		if ( _subMenuTable != null )
		{
			_subMenuTable.onReposition -= _HandleTableUpdate;
		}
	}
	
	// BasePopup
	public override void HandlePopupClose()
	{
		_HideAd();
		Singleton<StateManager>.Instance.state = _prevState;
		base.HandlePopupClose();
	}
	
	private void _HandleTableUpdate()
	{		
		// fit bounds to main menu
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_background.transform, _subMenuTable.transform);	
		Vector3 backgroundScale = _background.transform.localScale;
		
		// local bounds have scale already applied, we need to undo scale, and then apply completely new one
		// convert local scaled size to new local size
		bounds.min = Vector3.Scale(bounds.min, backgroundScale);
		bounds.max = Vector3.Scale(bounds.max, backgroundScale);
		
		Vector3 sizeChange = _background.transform.localScale;
		DiplomaRenderer diploma = _subMenuTable.GetComponentInChildren<DiplomaRenderer>();

		if ( diploma != null && diploma.sealVisible )
		{	
			sizeChange.y = bounds.size.y + _TABLE_MARGIN_DIPLOMA;
		}
		else
		{
			sizeChange.y = bounds.size.y + _TABLE_MARGIN;	
		}

		_backgroundSprite.height = (int)sizeChange.y;
	}
	
	void _ShowAd()
	{
		bool adsRemoved = false;

		// The banner is shown, and later hidden, only when the var exists and is false; without
		// the var, no ad call is made.
		adsRemoved = ( Singleton<VarManager>.Instance.HasVar( "wa_iap_remove_ads" ) && !Singleton<VarManager>.Instance.GetVar<bool>( "wa_iap_remove_ads" ) );

		if ( adsRemoved )
		{
			Singleton<AdManager>.Instance.ShowBannerAd();
		}
	}

	void _HideAd()
	{
		bool adsRemoved = false;

		adsRemoved = ( Singleton<VarManager>.Instance.HasVar( "wa_iap_remove_ads" ) && !Singleton<VarManager>.Instance.GetVar<bool>( "wa_iap_remove_ads" ) );

		if ( adsRemoved )
		{
			Singleton<AdManager>.Instance.HideBannerAd();
		}
	}
}
