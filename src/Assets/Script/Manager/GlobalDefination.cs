using UnityEngine;
using System.Collections;

public static class GlobalDefination
{
	public delegate void onVoidFunction();

	#region Data Version
	// the save keeps this string; GameSaveSystem migrates older saves ("0.9.0") up to it
	public const string DATA_VERSION_NUMBER				= "0.9.1.1";
	#endregion

	#region Plugin Ids & Keys
	public const string FB_APP_ID						= "YOUR_FB_APP_ID";
	public const string GA_KEY							= "YOUR_GA_KEY";
	public const string CB_ID							= "YOUR_CHARTBOOST_ID";
	public const string CB_SIGN							= "YOUR_CHARTBOOST_SIGNATURE";
	public const string INTERTITIALS_ID					= "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string ACAPPID							= "YOUR_ADCOLONY_APP_ID";
	public const string ACZONEID						= "YOUR_ADCOLONY_ZONE_ID";
	public const string ACLIFEZONEID					= "YOUR_ADCOLONY_LIFE_ZONE_ID";
	public const string GLOBAL_LEADERBOARD_SCORE		= "YOUR_LEADERBOARD_ID_SCORE";
	public const string GLOBAL_LEADERBOARD_DEPTH		= "YOUR_LEADERBOARD_ID_DEPTH";
	public const string NOTIFICATION_KEY				= "NOTIFICATION_REWARD";
	public const string RATE_US_PREF_KEY				= "RATE_US";
	#endregion

	#region Links
	public const string APP_RATE_LINK					= "https://play.google.com/store/apps/details?id=YOUR_PACKAGE";
	public const string APP_SHARE_LINK					= "https://play.google.com/store/apps/details?id=YOUR_PACKAGE";
	public const string FB_SHARE_ICON_LINK				= "https://example.com/icon.png";
	public const string EVMEVAN_FB_PROFILE_ID			= "YOUR_FB_PAGE_ID";
	public const string EVMEVAN_FB_PROFILE_LINK			= "https://www.facebook.com/YOUR_FB_PAGE";
	public const string EVMEVAN_TWITTER_PROFILE_LINK	= "https://twitter.com/YOUR_TWITTER";
	public const string EVMEVAN_YOUTUBE_PROFILE_LINK	= "https://www.youtube.com/YOUR_CHANNEL";
	#endregion

	#region UI Sprites
	public const string UI_COIN_ICON					= "ui_icon_coin";
	public const string UI_GEM_ICON						= "ui_icon_gem";
	#endregion

	#region Life
	public const int LIFE_DEDAULT_CAP					= 5;
	public const int LIFE_MAX_CAP						= 10;
	/// <summary>
	/// 600 s is 10 minutes per regenerated life.
	/// </summary>
	public const int LIFE_REGENERATION_TIME_IN_SECONDS	= 600;
	public const int FREE_LIFE_AMOUNT					= 1;
	public const int GEM_AMOUNT_REFILL					= 5;
	#endregion

	#region Rewards
	public const float DOUBLE_COIN						= 2f;
	public const int NORMAL_FISH_VALUE					= 5;
	public const int NEW_SPECIES_FISH_VALUE				= 100;
	public const int PLAYER_RANKUP_REWARD				= 100;
	public const int REVIVE_GEM_FACTOR					= 2;
	public const int REVIVE_MAX_COUNT					= 3;
	public const int ADS_COUNT							= 3;

	public const int FREE_GOLD_FB_LOGIN					= 1000;
	public const int FREE_GOLD_FB_LIKE					= 500;
	public const int FREE_GOLD_FB_INVITE				= 500;
	public const int FREE_GOLD_TWITTER					= 500;
	public const int FREE_GOLD_UTUBE					= 500;
	public const int FREE_GOLD_VIDEO_BASE				= 100;
	public const int FREE_GOLD_VIDEO_RANDOM				= 100;
	public const int FB_INVITE_COUNT					= 5;
	#endregion

	#region Notification
	public const int NOTIFICATION_NOTIFYID_REWARD		= 1;
	/// <summary>
	/// 86400 s is 24 hours.
	/// </summary>
	public const int NOTIFICATION_WAIT_TIME				= 86400;
	/// <summary>
	/// Hour 19 and minute 0 give 19:00.
	/// </summary>
	public const int NOTIFICATION_POPUP_HOUR			= 19;
	public const int NOTIFICATION_POPUP_MIN				= 0;
	public const int NOTIFICATION_REWARD_BASE			= 100;
	public const int NOTIFICATION_REWARD_RANDOM			= 100;
	#endregion

	#region Enums
	/// <summary>
	/// Values are implicit, starting at 0 in declaration order. Reordering changes the meaning of
	/// any stored or cast number.
	/// </summary>
	public enum GameScene
	{
		SPLASHSCREEN,
		LOADING,
		MAIN_MENU,
		BOOST_MENU,
		SHOP,
		COLLECTION,
		CREDIT,
		CORALBAY,
		HAZARD,
		FROZEN,
		BLUEHOLE
	}

	// GameSystem.getFishSpriteCollectionByMap reads m_fishZoneDatas[0..3] in this order; saves keep the number
	public enum GameMap
	{
		CORALBAY,
		HAZARD,
		FROZEN,
		BLUEHOLE
	}

	public enum GameMapLevel
	{
		LOCKED,
		NEW,
		UNLOCKED
	}

	// NONE is ring index 0 and mine_00: MainMenuRingMine parses a ring index into a PowerType, the ring holding
	// NONE and then the weapons by shop level; the mine_0N / torpedo_0N sprites follow the same numbers
	public enum PowerType
	{
		NONE,
		SPIKE,
		SPIN_BLADE,
		EXPLODER,
		SIDE_BLADE,
		SAW,
		ROLLING_GUN,
		ROCKET_LAUNCHER,
		NINJA_DART,
		WING_BOOM
	}

	// LOCKED is 0 (the old code compared a BoostLayer, whose NONE is 0, with LOCKED); tail_01..tail_07 follow LOCKED..LEVEL_5
	public enum PowerLevel
	{
		LOCKED,
		NONE,
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_4,
		LEVEL_5
	}

	/// <summary>
	/// Values run 0–2, with NONE as 0.
	/// </summary>
	public enum BoostLayer
	{
		NONE,
		LAYER_1,
		LAYER_2
	}

	public enum BoostType
	{
		SHIELD,
		BLASTER,
		SPEED_BURST,
		TINY_MINE
	}

	public enum BoostCategory
	{
		NONE,
		SELECTED_1,
		SELECTED_2
	}

	/// <summary>
	/// _LOCKED is last, with value 3.
	/// </summary>
	public enum ShopUtility
	{
		ENGINE,
		BURST_TANK,
		FLASH_LIGHT,
		_LOCKED
	}

	public enum ShopSelectionPage
	{
		NONE,
		WEAPON,
		UTILITY,
		GEM,
		COIN
	}

	// GetMissionRewardProbability picks an index from the weights { 40, 60, 0 } and casts it to MissionRewardType:
	// gems are the rarer reward (40), coins the common one (60); the third weight is never picked
	public enum MissionRewardType
	{
		GEM,
		COIN
	}

	// cards sort by this number: the collection shows common first, the end game rarest first; NORMAL is no fish's rarity
	public enum FishRarity
	{
		COMMON,
		RARE,
		SPECIAL,
		UNIQUE,
		NORMAL
	}

	public enum FishSwimDirection
	{
		LEFT,
		RIGHT
	}

	public enum PlayerPlayMode
	{
		NONE,
		START,
		DIVE,
		SPEED_BURST,
		ON_FISH_COLLIDE,
		ON_OBSTACLE_COLLIDE,
		FLOAT,
		FINISH
	}

	public enum MineBehaviorMode
	{
		NONE,
		ON_OBSTACLE_COLLIDE,
		ON_SHIELD_COLLIDE
	}

	public enum PremiumRewardDoubleCoin
	{
		NONE,
		DOUBLE
	}

	// FreeGoldData.freeGold saves the claimed ones by number: keep the order, add new ones at the end
	public enum FreeGoldType
	{
		NONE,
		FB_LOGIN,
		FB_LIKE,
		FB_INVITE,
		TWITTER,
		UTUBE,
		VIDEO
	}

	public enum DailyMissionType
	{
		FISH,
		WEAPON
	}

	public enum PopInsertType
	{
		IMMEDIATE,
		QUEUE
	}

	public enum PopUpMethod
	{
		DIRECT,
		MOVE_TOP_CENTER
	}
	#endregion
}
