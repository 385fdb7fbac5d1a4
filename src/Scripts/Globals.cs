/*
 * Central store of string keys and a few numbers and enums shared across the game. It holds keys
 * for values kept in the persistent and light boards, tutorial and achievement flags, analytics
 * event names, mesh tags, leaderboard names and store links. Reads and writes match keys character
 * by character, so changing a key's value makes data already saved under the old value
 * unreachable. Most fields are static but not readonly, so any code can reassign them at run time.
 */
using UnityEngine;

public static class GLOBALS {
    //PERSISTED BOARD
    public static string GAME_SCENE = "GAME_SCENE";
    public static string BATTLE_PARAMETERS = "BATTLE_PARAMETERS";
    public static string DIRTY_LEVEL = "DIRTY_LEVEL";
    public static string AVATAR_START_COL = "AVATAR_START_COL";
    public static string AVATAR_START_ROW = "AVATAR_START_ROW";
    public static string AI_NUMBER_OF_ENEMIES = "AI_NUMBER_OF_ENEMIES";
    public static string TIME_CONDITION = "TIME_CONDITION";
    public static string GASOLINE_CONDITION = "GASOLINE_CONDITION";
    public static string ROPE_DISTANCE = "ROPE_DISTANCE";
    public static string AVATAR_MAX_PETS = "AVATAR_MAX_PETS";
    public static string ROBBED_PET_TIMES = "ROBBED_PET_TIMES";
    public static string PLAYER_COINS = "PLAYER_COINS";
    public static string UNLOCKED_ITEMS = "UNLOCKED_ITEMS";
    public static string NEW_ITEM_ALERT = "NEW_ITEM_ALERT";
    public static string NEW_PIC_ALERT = "NEW_PIC_ALERT";
    /// <summary>
    /// The value begins with a space, and lookups use it exactly, space included.
    /// </summary>
    public static string ITEM_FROM_GROUND = " ITEM_FROM_GROUND";
    public static string LEVEL_RECORD = "LEVEL_RECORD";
    public static string LEVEL_MEDAL = "LEVEL_MEDAL";
    public static string LEVEL_STAR = "LEVEL_STAR";
    public static string FINISHED_MAPS = "FINISHED_MAPS";
    public static string CURRENT_SHIP = "CURRENT_SHIP";
    public static string CHOSEN_MAP = "CHOSEN_MAP";
    public static string CURRENT_MAP_PLAYING = "CURRENT_MAP_PLAYING";
    public static string TOTAL_GOLD_MEDALS = "TOTAL_GOLD_MEDALS";
    /// <summary>
    /// LockUnlockButtonGallery reads this as an int from ConfigServer's PersistentBoard to decide
    /// which gallery pictures are locked.
    /// </summary>
    public static string TOTAL_STARS = "TOTAL_STARS";
    public static string MAIN_SECTION = "MAIN_SECTION";
    
    /// <summary>
    /// The three medal keys are const, so they can serve as switch case labels; MEDAL_NONE is a
    /// static field and cannot.
    /// </summary>
    public const string MEDAL_GOLD = "MEDAL_GOLD";
    public const string MEDAL_SILVER = "MEDAL_SILVER";
    public const string MEDAL_BRONZE = "MEDAL_BRONZE";
    public static string MEDAL_NONE = "MEDAL_NONE";

    //MAP CONDITIONS
    public static string SHIP = "Ship";
    /// <summary>
    /// DEFAULT_MAP and START_NO_PLAYABLE_MAP both begin with the MAP_STRING prefix.
    /// </summary>
    public static string DEFAULT_MAP = "map_000";
    public static string START_NO_PLAYABLE_MAP = "map_0";
    public static string MAP_STRING = "map_";

    //CONFIG
    public static string PLAY_LIFT_ANIMATION = "PLAY_LIFT_ANIMATION";
    public static string GOD_RAYS_COLOR = "GOD_RAYS_COLOR";
    public static string SHINE_COLOR = "SHINE_COLOR";
    public static string STOP_TUTORIAL = "STOP_TUTORIAL";
    public static string SWIPE_TUTORIAL = "SWIPE_TUTORIAL";
    public static string PETSOURCE_TUTORIAL = "PETSOURCE_TUTORIAL";
    public static string SHOP_TUTORIAL = "SHOP_TUTORIAL";
    public static string ITEM_TUTORIAL = "ITEM_TUTORIAL";
    public static string SEAL_TUTORIAL = "SEAL_TUTORIAL";
    public static string GAS_TUTORIAL = "GAS_TUTORIAL";
    public static string M_PALL_TUTORIAL = "M_PALL_TUTORIAL";
    public static string M_CATCH_TUTORIAL = "M_CATCH_TUTORIAL";
    public static string M_SURV_TUTORIAL = "M_SURV_TUTORIAL";
    public static string M_PEND_TUTORIAL = "M_PEND_TUTORIAL";
    public static string FACEBOOK_LOGGED = "FACEBOOK_LOGGED";
    public static string VIEWED_GALLERY_PICS = "VIEWED_GALLERY_PICS";

    //LIGHTBOARD
    public static string SELECTED_GALLERY_PIC = "SELECTED_GALLERY_PIC";

    //ACHIVEMENTS
    public static string UNLOCKED_ACHIVEMENTS = "UNLOCKED_ACHIVEMENTS";
    public static string ACHIEVE_WATCHED_CREDITS = "ACHIEVE_WATCHED_CREDITS";
    public static string ACHIEVE_IAP = "ACHIEVE_IAP";
    public static string ACHIEVE_SWOLLOFLAME = "ACHIEVE_SWOLLOFLAME";
    public static string FREE_CREDITS_USED = "FREE_CREDITS_USED";

    //IN_APP
    public static string NO_ADS = "NO_ADS";

    //MESH TAGS
    public static string TAG_BAKED_SHADOW = "BAKED_SHADOW";
    /// <summary>
    /// Tag values omit the TAG_ prefix of the field names, so compare against the value, not the
    /// name.
    /// </summary>
    public static string TAG_FLOOR = "FLOOR";
    public static float BAKED_SHADOW_Y_INCREMENT = 0.1f;
    public static string FIRST_TIME_PLAYING = "FIRST_TIME_PLAYING";

    //CONSTANTS
    public static float DECIMALS = 1000;

    //IOS DEVICES
    public static string IOS_DEVICE = "IOS_DEVICE";
    /// <summary>
    /// Explicit numbers fix each member's integer value, so reordering members does not change what
    /// a stored or compared int means.
    /// </summary>
    public enum IOSDEVICE { IPHONE = 0, IPAD = 1 }

    //GAMECENTER
    public static string GAMECENTER_LEADERBOARD_NAME_CLASSICMODE = "classic_mode_scores";
    public static string GAMECENTER_LEADERBOARD_NAME_TRIALMODE = "trial_mode_scores";

    //TUTORIAL
    public static string TUTORIAL_SCENE_NAME = "Tutorial";

    //Strings buttons
    public enum EV_BUTTON {
        /// <summary>
        /// Values run from 0 to 8 without gaps and are set explicitly, so casting between int and
        /// EV_BUTTON stays stable if members move.
        /// </summary>
        BUTTON_TUTORIAL = 0,
        BUTTON_CREDITS = 1,
        BUTTON_MORE = 2,
        BUTTON_GAME_CENTER = 3,
        BUTTON_BUY_FULL = 4,
        BUTTON_REVIEW = 5,
        BUTTON_TUTORIAL_VIDEO = 6,
        BUTTON_EXIT = 7,
        BUTTON_LITE_END_GET = 8
    };
    /// <summary>
    /// Event name values drop the EV_ prefix of their field names.
    /// </summary>
    public static string EV_INIT_PLAY = "INIT_PLAY";
    public static string EV_END_PLAY = "END_PLAY";
    public static string EV_INIT_TRIAL = "INIT_TRIAL";
    public static string EV_END_TRIAL = "END_TRIAL";
    public static string EV_MODE = "MODE";
    public static string EV_INIT_LEVEL_PLAY = "INIT_LEVEL_PLAY";
    public static string EV_INIT_LEVEL_TRIAL = "INIT_LEVEL_TRIAL";
    public static string EV_GAME_OVER_LEVEL_PLAY = "GAME_OVER_LEVEL_PLAY";
    public static string EV_GAME_OVER_LEVEL_TRIAL = "GAME_OVER_LEVEL_TRIAL";
    public static string EV_EXIT_LEVEL_PLAY = "EXIT_LEVEL_PLAY";
    public static string EV_EXIT_LEVEL_TRIAL = "EXIT_LEVEL_TRIAL";
    public static string EV_TRIAL_DEATH_TIME = "TRIAL_DEATH_TIME";
    public static string EV_TRIAL_DEATH_SURROUNDED = "TRIAL_DEATH_SURROUNDED";
    public static string EV_PLAY_POINTS = "PLAY_POINTS";
    public static string EV_TRIAL_REMAINING_BLOX = "TRIAL_REMAINING_BLOX";

    //iOS stuff
    public static string ITUNES_ID_LITE_VERSION = "YOUR_ITUNES_LITE_APP_ID";
    public static string ITUNES_ID_FULL_VERSION = "YOUR_ITUNES_FULL_APP_ID";
    /// <summary>
    /// Built on every read by replacing each '#' in the template with the full-version ID; the
    /// template has one '#'.
    /// </summary>
    public static string ITUNES_CONNECT_FULL_VERSION_URL{
        get {
            return iTunesConnectURL.Replace("#", ITUNES_ID_FULL_VERSION);
        }
    }
    /// <summary>
    /// Declared after the property that uses it; static initializers finish before any member is
    /// read, so this order causes no null.
    /// </summary>
    private static string iTunesConnectURL = "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=#&mt=8";

    //URL Review game
    private static string ITUNES_CONNECT_REVIEW_URL = "itms-apps://itunes.apple.com/app/idYOUR_ITUNES_APP_ID";
    private static string GOOGLE_PLAY_REVIEW_URL = "market://details?id=YOUR_ANDROID_PACKAGE_NAME";

    private static string AMAZON_APPSTORE_REVIEW_URL = "amzn://apps/android?asin=YOUR_AMAZON_ASIN";
    private static string CHINA360_REVIEW_URL = "http://studio.example/index.php/en/games/germbusters";
    private static string PC_REVIEW_URL = "http://studio.example/index.php/en/games/germbusters";
    /// <summary>
    /// Returns one fixed review link on every platform.
    /// </summary>
    public static string URL_REVIEW_GAME
    {
        get{ 
            return GOOGLE_PLAY_REVIEW_URL;
        }
    }
    

    // Ad
    public static string URL_PROMO_IMAGE
    {
        // Returns a fixed literal on each read; nothing is cached or built.
        get {
            return "http://www.studio.example/images/germbusters/promo3.jpg";
        }
    }
}
