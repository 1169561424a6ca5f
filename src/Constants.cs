/*
 * Collects the game's fixed names and numbers in one static class: save file names, layer and tag
 * names, resource folder paths, data sheet names, preference keys, service identifiers, entity
 * tags, variable names and starting game values.
 */
using UnityEngine;

/// <summary>
/// Static game constants - values not modifiable during play time
/// </summary>
public static class Constants {
    public const int    NUM_AUTO_BUILDINDS                      = 2;

    /// <summary>
    /// Both save file names are plain names with no folder, so whatever code uses them has to
    /// supply the directory.
    /// </summary>
    public const string SAVE_PREFS_FILE_NAME                    = "prefs.sav";
    public const string UNLOCK_FREE_VERSION_FILE_NAME           = "extra.sav";

    public const string ASSET                                   = "Asset";

    /// <summary>
    /// These layer strings only resolve if layers with exactly these names exist in the Unity
    /// project settings.
    /// </summary>
    public const string LAYER_USER_INPUT                        = "Clickable";
    public const string LAYER_GROUND                            = "Ground";
    public const string LAYER_RESOURCE_BUILDING                 = "ClickableResourceBuilding";
    public const string LAYER_PLAYER_CHARACTER                  = "Player";

    /// <summary>
    /// The tag has the same text as LAYER_GROUND, but Unity keeps tags and layers in separate
    /// lists, so the two must be renamed separately.
    /// </summary>
    public const string TAG_GROUND                              = "Ground";

    /// <summary>
    /// Each folder path ends in a slash, so a file name can be appended to it without adding a
    /// separator.
    /// </summary>
    public const string RESOURCES_ENTITIES                      = "Prefabs/Entities/";
    public const string RESOURCES_ENVIRON                       = "Prefabs/Environment/";
    public const string RESOURCES_LEVELS                        = "Prefabs/Levels/";
    public const string RESOURCES_ITEMS                         = "Prefabs/Items/";
    public const string RESOURCES_VFX                           = "Prefabs/VFX/";
    public const string RESOURCES_UI                            = "Prefabs/UI/";
    public const string RESOURCES_SPRITES                       = "Sprites/";

    public const string CAMERA_CONTAINER                        = "CameraContainer";

    public const string METADATA_UID                            = "ID";

    public const string SHEET_CONSTANTS                         = "Constants";
    public const string SHEET_ENTITIES                          = "Entities";
    public const string SHEET_RESEARCH                          = "Research";
    public const string SHEET_COSTS                             = "Costs";
    public const string SHEET_LEVELS                            = "Levels";
    public const string SHEET_VFX                               = "VFX";

    /// <summary>
    /// The high score uses the same key string here and in ICLOUD_HIGHSCORE below, so both stores
    /// read and write one name.
    /// </summary>
    public const string PLAYER_PREFS_HIGHSCORE                  = "hop_HighScore";
    public const string PLAYER_PREFS_TOGGLE_SOUND               = "hop_ToggleSound";

    public const string LEADERBOARD_INFINITE_DAYS_ID            = "vikingvillage.leaderboard.infinite.days";
    public const string LEADERBOARD_INFINITE_DAYS_HARD_ID       = "vikingvillage.leaderboard.infinite.days.hard";

    /// <summary>
    /// Three achievement identifiers mark surviving 1, 5 and 10 days.
    /// </summary>
    public const string ACHIEVEMENT_SURVIVED_DAY_1              = "vikingvillage.achievement.survived.days.1";
    public const string ACHIEVEMENT_SURVIVED_DAY_5              = "vikingvillage.achievement.survived.days.5";
    public const string ACHIEVEMENT_SURVIVED_DAY_10             = "vikingvillage.achievement.survived.days.10";

    public const string ICLOUD_HIGHSCORE                        = "hop_HighScore";

    public const string ENTITY_TAG_DEER                         = "Deer";
    public const string ENTITY_TAG_SIEGE                        = "Siege";
    public const string ENTITY_TAG_MAGE                         = "Mage";

    public const string VAR_ENTITY                              = "Entity";
    public const string VAR_PLAYER_CONTEXT                      = "PlayerContext";

    // emulate mobile inputs on desktop 
    public const bool EMULATE_MOBILE_ON_EDITOR                  = true;
    
    // Game Values
    public static int   GAME_TIME_SECS                          = 170;
    /// <summary>
    /// Unlike the const values above, these are static fields, so code can reassign them at
    /// runtime. Code that reads a const gets its value fixed at compile time instead. Every
    /// resource has a cap of 100 and a start value of 20.
    /// </summary>
    public static int   MAX_RESOURCE_COINS                      = 100;
    public static int   MAX_RESOURCE_FOOD                       = 100;
    public static int   MAX_RESOURCE_WOOD                       = 100;
    public static int   START_RESOURCE_COINS                    = 20;
    public static int   START_RESOURCE_FOOD                     = 20;
    public static int   START_RESOURCE_WOOD                     = 20;

    /// <summary>
    /// The name marks this as a squared distance. If it is compared with a squared magnitude, it
    /// matches a plain distance of about 0.84, the square root of 0.7.
    /// </summary>
    public static float BUILDING_REACHED_DISTANCE_SQR_CHECK     = 0.7f;
}
