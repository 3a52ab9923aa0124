/*
 * Sets up analytics when the command runs. It starts a Google Analytics v3 session on an object
 * found in the scene, then creates a GameAnalyticsManager and adds it to the AnalyticsManager
 * singleton. After that it maps game, mission, menu, shop and ad event keys to analytics event
 * names, each with an ordered array of parsers. Every array is built by _GetParsers, which appends
 * the shared _basicParsers to the parsers passed in, so that field must be set before the first
 * registration.
 */
using System;
using StrangeIoC.scripts.command.impl;
using UnityEngine;


/// <summary>
/// All of the command's work happens in Execute; the class keeps no state between runs except the
/// parser array below.
/// </summary>
public class InitAnalyticsCommand:AbstractCommand
{
	/// <summary>
	/// Parsers appended to the end of every array built by _GetParsers. It stays null until Execute
	/// assigns it, so calling _GetParsers before then would throw on its Length.
	/// </summary>
	private IAnalyticsEventParser[] _basicParsers;

	/// <summary>
	/// Passes null for both base constructor arguments, so the command relies on no injected
	/// values.
	/// </summary>
	public InitAnalyticsCommand ():base(null,null)
	{
	}

	/// <summary>
	/// The order of steps matters here. The Google session is started and the GameAnalytics
	/// implementation is added and initialized before any event is registered, and _basicParsers is
	/// assigned before the first _GetParsers call.
	/// </summary>
	public override void Execute ()
	{
		// GameObject.Find returns null when no active object is named "GAv3", and GetComponent
		// returns null when the component is absent. Either case throws on the next line, so the
		// scene must contain that object with a GoogleAnalyticsV3 component.
		GoogleAnalyticsV3 google = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
		// The session is started before the first screen is logged, and "Init" is the first screen
		// this command reports.
		google.StartSession();
		google.LogScreen("Init");
		
		// Creates the GameAnalyticsManager through WBTools as a new MonoBehaviour object rather
		// than looking one up in the scene as the Google object is.
		GameAnalyticsManager gameAnalytics = WBTools.CreateMonoBehaviourObject<GameAnalyticsManager>();
		
		// These parameter names and the event name below are set on the manager before it is
		// handed to AnalyticsManager on the following lines.
		gameAnalytics.ignoreParameters = new string[] { "DownDragsPerBrickRange", "TimeRange", "CoinsEarnedRange", "TrueCoinsEarnedRange", "TotalCoinsEarnedRange", "TowerHeightRange", "BricksInTowerRange", "Item" };
		// "Market:Purchase" here matches the start of the "Market:Purchase:" name registered for
		// ShopEvent.PURCHASE further down.
		gameAnalytics.ignoreEvents = new string[] { "Market:Purchase" };
		
		
		// The implementation is added before Initialize, so Initialize runs with gameAnalytics
		// already in place.
		Singleton<AnalyticsManager>.Instance.AddImplementation(gameAnalytics);
		// Initialize is called once here, before any RegisterAnalyticsEvent call.
		Singleton<AnalyticsManager>.Instance.Initialize();
		
		// An empty array, so each _GetParsers call returns a copy of only the parsers passed to
		// it. Adding entries here would append them to every registration below.
		_basicParsers = new IAnalyticsEventParser[0];

		/* * * * * * * * * * * * * * * * * * * * * * * * * *
		 *   MISSION:COMPLETED:{name_ofmission}:{amount}   *
		 *  ->  EVENT: "Mission:GamesActive", 2, 3, 5 or 8 *
		 *  ->  EVENT: "Mission:{name_ofmission}"           *
		 * * * * * * * * * * * * * * * * * * * * * * * * * */

		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MissionEvent.ANALYTICS_COMPLETED, 
			"Mission:GamesActive", 
			_GetParsers(
				new AnalyticsMissionEventParser("MissionId","GamesActive", false), new AnalyticsParameterKeyValueParser("MissionId","GamesActive", false)
				));

		// ANALYTICS_COMPLETED is registered a second time under "Mission:", so each completed
		// mission has two registrations. This one passes true as the last mission parser argument
		// where the first passes false, and it adds no key-value parser.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MissionEvent.ANALYTICS_COMPLETED,
                  	"Mission:",
           _GetParsers(
                  	    new AnalyticsMissionEventParser(string.Empty, "GamesActive", true)
           )
        );
		
		/* * * * * * * * * * * * * * * * * * * * *
		 *   Game:WorldProgress:Started:{level}  *
		 *  ->  EVENT: "Game:WorldProgress".     *
		 * * * * * * * * * * * * * * * * * * * * */

		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.END_GAME, "Game:WorldProgress",
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"Started"),
			new AnalyticsParameterVarNameParser("GamesPlayed","Started","GamesPlayed_Total",true),
			new AnalyticsParameterValueSetParser("GamesPlayed",new string[] {"1"},false,false)
			)
         );
		
		/* * * * * * * * * * * * * * * * * * * * * * * * *
		 *   Game:WorldProgress:Completed:{worldlevel}   *
		 *  ->  EVENT: "Game:WorldProgress".             *
		 *  ->  EVENT: "Game:WorldProgress:GamesPlayedToComplete". *
		 * * * * * * * * * * * * * * * * * * * * * * * * */
		
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.WORLD_LEVEL_COMPLETED, "Game:WorldProgress",
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"Completed")
			)
         );
		
		// WORLD_LEVEL_COMPLETED gets a second registration. Besides the world level parser it adds
		// a GamesPlayed parser and a WorldLevel-to-GamesPlayed key-value parser, matching the
		// Started chain for END_GAME above.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.WORLD_LEVEL_COMPLETED, "Game:WorldProgress:GamesPlayedToComplete",
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsParameterVarNameParser("GamesPlayed","WorldLevel","GamesPlayed_Total",true),
			new AnalyticsParameterKeyValueParser("WorldLevel","GamesPlayed",false)
			)
         );

		/* * * * * * * * * * * * * * * * * * * * * *
		 *   Game:Tower:{level}:undosUsed[{amount}]  *
		 *  ->  EVENT: "Game:Tower             .     *
		 *      VALUE needed: "Height:{amount}"     *
		 *  ->  EVENT: "Game:Tower:UndosUsed       . *
		 *      VALUE needed: "UndosUsed:{amount}"  *
		 *  ->  EVENT: "Game:Tower:ZappersUsed     . *
		 *      VALUE needed: "ZappersUsed:{amount}"*
		 *  ->  EVENT: "Game:Tower:Height"          *
		 *      VALUE needed: "Height:{amount}"     *
		 *  ->  EVENT: "Game:Tower:Time       .     *
		 *      VALUE needed: "Time:{amount}"       *
		 *  ->  EVENT: "Game:Tower:Mana:Used       . *
		 *      VALUE needed: "ManaUsed:{amount}"   *
		 *  ->  EVENT: "Game:Tower:Mana:Left       . *
		 *      VALUE needed: "ManaLeft:{amount}"   *
		 * * * * * * * * * * * * * * * * * * * * * */
		
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED, 
		                                                            "Game:Tower", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("UndosUsed:All","UndoUsed",false), new AnalyticsEventVarParser("ZappersUsed:All","ZapperUsed",false),
			new AnalyticsEventVarParser("Time:All","TimePlayed",false), new AnalyticsEventVarParser("Height:All","Score_MaxInGame",false),
			new AnalyticsEventVarParser("Mana:Used:All","ManaUsed",false), new AnalyticsEventVarParser("Mana:Left:All","Mana",false)
            
			));
		
		// NORMAL_GAME_ENDED is registered once per tower statistic, each under its own name. Each
		// chain reads the world level, pairs a statistic label with a source name (here UndosUsed
		// with UndoUsed), then links WorldLevel to that label.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED, 
		                                                            "Game:Tower:UndosUsed", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("UndosUsed","UndoUsed",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","UndosUsed",false)
			)
         );

		// Same pattern as the undo registration, pairing the label ZappersUsed with the name
		// ZapperUsed.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED, 
		                                                            "Game:Tower:ZappersUsed", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("ZappersUsed","ZapperUsed",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","ZappersUsed",false)
			)
         );
		
		// The Height label is paired with Score_MaxInGame, the same source name used for
		// "Height:All" in the combined "Game:Tower" registration.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED, 
		                                                            "Game:Tower:Height", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("Height","Score_MaxInGame",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","Height",false)
			)
         );

		// Time is paired with TimePlayed, as "Time:All" is in the combined registration.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED, 
		                                                            "Game:Tower:Time", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("Time","TimePlayed",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","Time",false)
			)
         );
		
		// ManaUsed is paired with ManaUsed, matching "Mana:Used:All" in the combined registration.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED,
                                                     			  "Game:Tower:Mana:Used",
                                                     			  _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("ManaUsed","ManaUsed",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","ManaUsed",false)
                                                     			  )
                                                     			  );
	
		
		// ManaLeft is paired with Mana, matching "Mana:Left:All" in the combined registration.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED,
                                                     			  "Game:Tower:Mana:Left",
                                                     			  _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("ManaLeft","Mana",false),
			new AnalyticsParameterKeyValueParser("WorldLevel","ManaLeft",false)
                                                     			  )
                                                     			  );
		
		/* * * * * * * * * * * * * * * *
		 *   Game:Tower:{level}:Staff  *
		 * * * * * * * * * * * * * * * */
		
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.NORMAL_GAME_ENDED,
		                                                            "Game:Tower:Staff", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventVarParser("Staff","SelectedStaff",false)
			,new AnalyticsParameterKeyValueParser("WorldLevel","Staff",true),
			new AnalyticsParameterKeyValueParser("Staff","WorldLevel",false)
			)
         );
		
		/* * * * * * * * * * * * * * * * * * * *
		 *   Game:Powerup:Used:{level}:{powerup}  *
		 * * * * * * * * * * * * * * * * * * * */
		
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.POWERUP_USED,
		                                                            "Game:Powerup:Used", 
		                                                            _GetParsers(
			new AnalyticsCurrentWorldLevelParser(string.Empty,string.Empty,"WorldLevel"),
			new AnalyticsEventDataVarNameParser(string.Empty,string.Empty,string.Empty,"PowerupIdLevel")
			,new AnalyticsParameterKeyValueParser("WorldLevel","PowerupIdLevel",true),
			new AnalyticsParameterKeyValueParser("PowerupIdLevel","WorldLevel",false)
			)
         );

		/* * * * * * * * * * *
		 *   Market:FirstTime *
		 * * * * * * * * * * */

		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.MENU_OPENED, "Market:",
                  	_GetParsers(
                  	    new AnalyticsEventDataParser(string.Empty, string.Empty, true),
		new AnalyticsEventDataVarNameParser(string.Empty,"FirstTime","_FirstTime",string.Empty),
		new AnalyticsEventConditionalVarParser("FirstTime:GamesPlayed","GamesPlayed_Total","FirstTime",true,ComparisonType.EQUAL,false)
                  	    )
        );



		/* * * * * * * * * * * *
		 *   Market:Purchase   *
		 * * * * * * * * * * * */
		
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(ShopEvent.PURCHASE,
		                                                            "Market:Purchase:", 
		                                                            _GetParsers(
			new AnalyticsShopEventParser("currency", "amount")
			,new AnalyticsEventTypeParser("Business")
			)
         );

		/* * * * * *
		 *  Share  *
		 * * * * * */

		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.CAMERA_ROLL,
		                                                            "Share:CameraRoll", 
		                                                            _GetParsers(
			)
         );
		
		// Passing no parsers makes the params array empty; with _basicParsers also empty,
		// _GetParsers returns a zero-length array.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.SHARE_FACEBOOK,
		                                                            "Share:Facebook", 
		                                                            _GetParsers(
			)
         );

		// Like the Facebook share, this registers an empty parser array.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.SHARE_TWITTER,
		                                                            "Share:Twitter", 
		                                                            _GetParsers(
			)
         );

		// Of the menu-driven registrations here, only this one passes a parser, an
		// AnalyticsEventDataParser with "Webpage" as its first argument.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.WEBPAGE_OPENED,
		                                                            "External:Opened",
		                                                            _GetParsers(
			new AnalyticsEventDataParser("Webpage",String.Empty,false)
			)
         );

		// Another registration with an empty parser array.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(MenuEvent.SHOW_GAMECENTER,
		                                                            "External:Opened:GameCenter",
		                                                            _GetParsers(
			)
         );

		// Unlike every other registration, this uses a string literal as the event key instead of
		// a named constant. A sender must use exactly this text for the registration to match.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent("NOT_GENUINE_POPUP_SHOWN",
		                                                            "Game:NotGenuine",
		                                                            _GetParsers(
			)
         );

		// The shown and failed ad events share one analytics name per ad type. Each pair differs
		// only in the first data parser argument, "Shown" or the FAILED value; interstitial,
		// banner and rewarded video all follow this pattern.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.AD_SHOWN,
                                                            "Ad:Interstitial",
                                                            _GetParsers(
            new AnalyticsEventDataParser("Shown", String.Empty, false)
            )
        );
		
		// The failed counterpart of AD_SHOWN, under the same "Ad:Interstitial" name.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.AD_FAILED,
		                                                            "Ad:Interstitial",
                                                            		_GetParsers(
            new AnalyticsEventDataParser(FAILED, String.Empty, false)
            )
        );
		
		// Banner ads use the same Shown/FAILED pairing under "Ad:Banner".
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.BANNER_AD_SHOWN,
                                                         "Ad:Banner",
                                                         _GetParsers(
            new AnalyticsEventDataParser("Shown", String.Empty, false)
            )
        );
		
		// The failed counterpart of BANNER_AD_SHOWN.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.BANNER_AD_FAILED,
                                                            "Ad:Banner",
                                                            _GetParsers(
            new AnalyticsEventDataParser(FAILED, String.Empty, false)
            )
        );

		// Rewarded video ads use the same pairing under "Ad:RewardedVideo".
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.REWARD_AD_SHOWN,
		                                                            "Ad:RewardedVideo",
		                                                            _GetParsers(
            new AnalyticsEventDataParser("Shown", String.Empty, false)
            )
        );

		// The failed counterpart of REWARD_AD_SHOWN, and the last registration Execute makes.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent(GameEvent.REWARD_AD_FAILED,
		                                                            "Ad:RewardedVideo",
		                                                            _GetParsers(
            new AnalyticsEventDataParser(FAILED, String.Empty, false)
            )
        );
	}

	/// <summary>
	/// Builds a new array holding the given parsers first, then every entry of _basicParsers. Each
	/// registration gets its own array, never a shared one.
	/// </summary>
	private IAnalyticsEventParser[] _GetParsers(params IAnalyticsEventParser[] parsers)
	{
		// Sized for both parts. For example, 3 given parsers plus 2 basic ones give length 5: the
		// given parsers at indices 0–2 and the basic ones at 3–4.
		IAnalyticsEventParser[] list = new IAnalyticsEventParser[parsers.Length + _basicParsers.Length];

		// The given parsers keep their call order at the front of the array.
		Array.Copy(parsers, list, parsers.Length);
		// The basic parsers are copied starting at index parsers.Length, right after the given
		// ones. With an empty _basicParsers nothing is copied.
		Array.Copy(_basicParsers, 0, list, parsers.Length, _basicParsers.Length);

		return list;
	}
}
