/*
 * Holds the game's tuning values, feature flags and purchase state, and exposes them through a
 * static Instance that Awake sets. Inspector values are the defaults. Awake decides from the app
 * identifier whether this is the free version, loads the stored unlock flag and saved preferences,
 * and subscribes HandleRemoteUpdate so later remote-setting updates overwrite the fields and
 * announce the change through the event manager. Per-item purchase, trial and ad-count state lives
 * in the ES2 store under tags built from the item type. Buying and price lookups go to a
 * PurchaserIAP component on the same GameObject when one is attached. Outside the free version
 * every item reads as unlocked.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class DebugEngine : MonoBehaviour
{
  public bool skipStartMenu;
  public bool overrideRemoteSettingsInEditor;
  public bool editorOnlyShortDaysNights;
  public Color dayProgressBarColor;
  public Color nightProgressBarColor;

  /// <summary>
  /// Day counts and day and night lengths in seconds. All but the editor-only length are replaced
  /// by HandleRemoteUpdate when the matching remote key exists. GetDaysLeftToWin chooses between
  /// the full and free win-day counts.
  /// </summary>
  [Header("Game Time & Days")]
  public int daysLeftToWin = 5;
  public int daysLeftToWinFreeVersion = 5;
  public int gameSecsInDay = 10;
  public int extraGameSecsInFirstDay = 10;
  public int gameSecsInNight = 10;
  public int editorOnlyShortDayNightLength = 10;

  [Header("Enemies")]
  public bool spawnEnemies = true;

  [Header("Day/Night")]
  public bool isDayNightEnabled = true;
  public float debugDayNightTime = 0.25f;

  [Header("Resources")]
  public int resourceMultiplier = 1;
  public int resourceFoodMax = 100;
  public int resourceWoodMax = 100;
  public int resourceGoldMax = 100;
  public int resourceFood = 30;
  public int resourceWood = 30;
  public int resourceGold = 30;
  public int resourceFoodQuickSurvival = 20;
  public int resourceWoodQuickSurvival = 20;
  public int resourceGoldQuickSurvival = 20;
  public float quickSurvivalNumResourcesPerSec = 0.1f;
  public float quickSurvivalNumEnemiesIncreasePerWave = 1.0f;
  public int quickSurvivalMaxEnemiesPerWave = 20;

  [Header("3rd Person Camera")]
  public float thirdPersonCamFollowDistance = 4.0f;
  public float thirdPersonCamHeight = 3.0f;
  public bool showToggleViewButtonOnNonMobilePlatform;
  public float standaloneZoomAmountMouseWheel = 0.5f;

  [Header("Unit Stats Remote Settings")]
  public float enemyHealthIncrease;
  public float enemyAttackIncrease;
  public float enemyMaxHealth = -1;
  public float enemyMaxAttack = -1;
  public float enemyMaxHealthHard = -1;
  public float enemyMaxAttackHard = -1;
  public float enemyHealthIncreaseInInfiniteMode = 0.1f;
  public float enemyAttackIncreaseInInfiniteMode = 0.1f;
  public float enemyHealthIncreaseInInfiniteModeHard = 0.2f;
  public float enemyAttackIncreaseInInfiniteModeHard = 0.2f;
  public float enemyNumIncrementPerDay = 1.0f;
  public float enemyNumIncrementPerDayHard = 1.3f;
  public int maxEnemies = 10;
  public int maxEnemiesHard = 15;
  public float creepRespawnTimeMin = 10;
  public float creepRespawnTimeMax = 40;
  public bool creepFightEnabled = true;
  public bool creepFightUseRandomPos;
  public float creepsFightTimeMin = 10;
  public float creepsFightTimeMax = 40;
  public bool showAchievementsButton;
  public bool incrementEnemyDifficultyInAllModes;
  public bool showLeaderboardButton = true;
  public float capturedHealthStatMultiplier = 1.2f;
  public float capturedAttackStatMultiplier = 1.2f;
  public float capturedVisionRangeMultiplier = 1.5f;
  public float closestTeammateAttackerVisionMultiplier = 4.0f;
  public float heroRespawnTime = 10.0f;
  public int daysAfterRateGameButtonShown = 5;
  public int numSFXPerFrame = 2;
  public int researchMaxLevel = 5;
  public int shipCost = 300;
  public int modForShowingSupportPopup = 2;
  public bool rateButtonRedirectToAppStorePage = true;

  /// <summary>
  /// isAdsEnabled gates ShowAd and isAdsOnDeveloperPopupEnabled gates ShowRewardedAd. Both can be
  /// switched by remote settings.
  /// </summary>
  public bool isAdsEnabled = true;
  public bool isAdsOnDeveloperPopupEnabled = true;
  public bool showAdsBeforeFirstGame = true;
  public bool showCharacterTryButton;
  public bool showCharacterAdsButton = true;
  public bool show3rdPersonControls;
  public bool show3rdPersonControlsTutorial;
  public bool show3rdPersonControlsOptionsButton = true;
  public bool showAdvancedGraphics = true;
  public bool showDepthOfField;
  public bool showHealButton;
  public bool showStanceOptions = true;
  public bool showStanceUIOptionsButton;
  public bool canReviveFailedGames = true;
  public bool followPlayerTopDownView = true;
  /// <summary>
  /// While true (the default), IsUnlockedVersion returns true even in the free version.
  /// GetDaysLeftToWin then uses daysLeftToWin, and PurchaseFullVersion and RestorePurchases do
  /// nothing. No remote key changes it.
  /// </summary>
  public bool areGameModesUnlockedInFreeVersion = true;
  public string developerPopupTitle = "developer support";

  /// <summary>
  /// Ad counts needed to unlock these three characters. GetMaxAdsToWatchToUnlockIAP returns 6 for
  /// every other item type.
  /// </summary>
  public int numAdsToWatchToUnlockDruid = 3;
  public int numAdsToWatchToUnlockGypsy = 8;
  public int numAdsToWatchToUnlockKing = 9;
  public int followHeroNumLimit = 20;

  public int maxNumEnemyTowersTowerRushMode = 10;

  public bool isCaptureEnabled;
  public Material mapGeneratorLand;
  public Material mapGeneratorUnderground;

  /// <summary>
  /// Item type keys passed to PurchaserIAP. Each value also feeds into the tag that its purchase,
  /// trial and ad-count state is saved under, through GetIAPPrefTag.
  /// </summary>
  public const string IAP_TYPE_PLAYER_KING = "Player_King";
  public const string IAP_TYPE_PLAYER_QUEEN = "Player_Queen";
  public const string IAP_TYPE_PLAYER_WITCH = "Player_Witch_22";
  public const string IAP_TYPE_PLAYER_CANNON_WAGON = "Player_Cannon_Wagon_444";
  public const string IAP_TYPE_PLAYER_DRAGON = "Player_Dragon_343";
  public const string IAP_TYPE_PLAYER_GYPSY = "Player_Gypsy_10";
  public const string IAP_TYPE_PLAYER_WIZARD = "Player_Wizard";
  public const string IAP_TYPE_PLAYER_DRUID = "Player_Druid";

  /// <summary>
  /// Set to true in Awake. Nothing in this class clears it.
  /// </summary>
  public bool ShouldPlayAppIntro
  {
    get;
    set;
  }

  /// <summary>
  /// Loaded by LoadPrefs when a stored value exists. This class reads it but does not save it.
  /// </summary>
  public int QuickSurvivalHighScore
  {
    get;
    set;
  }

  public int InfiniteModeDaysSurvived
  {
    get;
    set;
  }
  
  /// <summary>
  /// Decided once in Awake from the app identifier.
  /// </summary>
  public bool IsFreeVersion
  {
    get;
    private set;
  }

  /// <summary>
  /// Starts false in Awake. TryCheckingIfFreeVersionUnlocked restores it from storage, and
  /// UnlockFreeVersion sets it and saves it.
  /// </summary>
  public bool IsFreeVersionUnlocked
  {
    get;
    private set;
  }
  
  /// <summary>
  /// Assigned in Awake, so it stays null until this component's Awake has run.
  /// </summary>
  public static DebugEngine Instance
  {
    get;
    private set;
  }
  
  public void Awake()
  {
    Instance = this;
    
    ShouldPlayAppIntro = true;

    if (!Application.isEditor && this.resourceMultiplier != 1)
    {
      this.resourceMultiplier = 1;
    }

    string appIdentifier = Application.identifier;
    // An identifier ending in "free" or "mac" counts as the free version. An empty identifier
    // counts as the paid version.
    this.IsFreeVersion = !string.IsNullOrEmpty (appIdentifier) && (appIdentifier.EndsWith ("free") || appIdentifier.EndsWith ("mac"));
    Debug.LogFormat ("Application Identifier: {0}", appIdentifier);

    // The stored flag is only read for the free version. A paid build keeps false here, but
    // IsUnlockedVersion treats it as unlocked through !IsFreeVersion.
    this.IsFreeVersionUnlocked = false;
    TryCheckingIfFreeVersionUnlocked ();

    // Remote values arrive later through this handler. Anything read between Awake and the first
    // update sees inspector or stored values. LoadPrefs runs after this line, and a later remote
    // update can overwrite the graphics flag it loads.
    RemoteSettings.Updated += HandleRemoteUpdate;
    LoadPrefs ();

    // Logged only. The string is empty when no PurchaserIAP component is attached.
    string iapPriceString = GetUnlockIAPPriceString ();
    Debug.LogFormat ("IAP Price: {0}", iapPriceString);
  }

  /// <summary>
  /// Owning any one of these five items removes ads. Druid, Gypsy and King do not count. In the
  /// paid version each check returns true, so ads count as removed and ShowAd never shows one.
  /// </summary>
  public bool HasRemovedAd ()
  {
    bool result =
      IsIAPNonConsumableUnlocked (IAP_TYPE_PLAYER_WIZARD) ||
      IsIAPNonConsumableUnlocked (IAP_TYPE_PLAYER_QUEEN) ||
      IsIAPNonConsumableUnlocked (IAP_TYPE_PLAYER_DRAGON) ||
      IsIAPNonConsumableUnlocked (IAP_TYPE_PLAYER_CANNON_WAGON) ||
      IsIAPNonConsumableUnlocked (IAP_TYPE_PLAYER_WITCH);

    return result;
  }

  public void ShowAd (bool isGameStart)
  {
    // Skips silently unless ads are enabled, not removed, and an ad is ready. The analytics event
    // is sent only when an ad is actually shown, tagged gameStart or gameEnd.
    if (this.isAdsEnabled && !this.HasRemovedAd () && Advertisement.IsReady ())
    {
      Advertisement.Show ();
      Analytics.CustomEvent (string.Format ("adShown-{0}", isGameStart ? "gameStart" : "gameEnd"));
    }
  }

  /// <summary>
  /// Does not check HasRemovedAd, so buyers can still get rewarded ads. When the flag is off or no
  /// ad is ready, nothing is shown and the callback is never invoked. Callers must not wait on it.
  /// </summary>
  public void ShowRewardedAd (Action<ShowResult> callback)
  {
    if (this.isAdsOnDeveloperPopupEnabled && Advertisement.IsReady ())
    {
      var options = new ShowOptions();
      options.resultCallback = callback;
      Advertisement.Show (options);
    }
  }

  /// <summary>
  /// The paid version always returns true. The free version returns the stored flag under the
  /// item's tag, or false when nothing has been saved yet.
  /// </summary>
  public bool IsIAPNonConsumableUnlocked (string iapType)
  {
    if (!this.IsFreeVersion)
    {
      return true;
    }

    var result = false;
    var tag = Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType));

    if (ES2.Exists (tag))
    {
      result = ES2.Load<bool> (tag);
    }

    return result;
  }

  /// <summary>
  /// Same lookup as IsIAPNonConsumableUnlocked, but it reads the "_trial" tag. For the King type
  /// that is built from "pref_Player_King_trial".
  /// </summary>
  public bool IsIAPNonConsumableTried (string iapType)
  {
    if (!this.IsFreeVersion)
    {
      return true;
    }

    var result = false;
    var tag = Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType) + "_trial");

    if (ES2.Exists (tag))
    {
      result = ES2.Load<bool> (tag);
    }
    
    return result;
  }

  /// <summary>
  /// Logs the trial to analytics, using "none" for a null or empty type, then saves true under the
  /// "_trial" tag. Unlike the readers, it writes even in the paid version.
  /// </summary>
  public void SetIAPNonConsumableTried (string iapType)
  {
    Analytics.CustomEvent (string.Format ("iapTried-{0}", !string.IsNullOrEmpty (iapType) ? iapType : "none"));
    ES2.Save (true, Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType) + "_trial"));
  }

  /// <summary>
  /// Compares the stored count with the required count. With the Druid default of 3, the result
  /// becomes true once IncrementNumAdsWatchedForUnlockingIAP has run three times (3 &gt;= 3). The
  /// paid version always returns true.
  /// </summary>
  public bool HasWatchedEnoughAdsToUnlockIAP (string iapType)
  {
    if (!this.IsFreeVersion)
    {
      return true;
    }

    bool result = false;
    int numAdsToWatch = this.GetMaxAdsToWatchToUnlockIAP (iapType);
    int numAdsWatched = this.GetNumAdsWatchedForUnlockingIAP (iapType);

    result = numAdsWatched >= numAdsToWatch;
    return result;
  }

  /// <summary>
  /// Only Druid, Gypsy and King use their fields, which remote settings can change. Any other type,
  /// such as Queen, needs 6 ads.
  /// </summary>
  public int GetMaxAdsToWatchToUnlockIAP (string iapType)
  {
    int result = 20;
    switch (iapType)
    {
      case IAP_TYPE_PLAYER_DRUID:
        result = this.numAdsToWatchToUnlockDruid;
        break;
      case IAP_TYPE_PLAYER_GYPSY:
        result = this.numAdsToWatchToUnlockGypsy;
        break;
      case IAP_TYPE_PLAYER_KING:
        result = this.numAdsToWatchToUnlockKing;
        break;
      default:
        result = 6;
        break;
    }

    return result;
  }

  /// <summary>
  /// Reads the count from the "_ads_watched" tag and returns 0 when nothing is stored.
  /// </summary>
  public int GetNumAdsWatchedForUnlockingIAP (string iapType)
  {
    int result = 0;
    var tag = Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType) + "_ads_watched");
  
    if (ES2.Exists (tag))
    {
      result = ES2.Load<int> (tag);
    }
    
    return result;
  }

  /// <summary>
  /// Read, add one, then save under the same tag. A stored 2 becomes 3. A missing value counts as
  /// 0, so the first call saves 1.
  /// </summary>
  public void IncrementNumAdsWatchedForUnlockingIAP (string iapType)
  {
    Analytics.CustomEvent (string.Format ("adsWatchedForIAP-{0}", !string.IsNullOrEmpty (iapType) ? iapType : "none"));

    int currentCount = this.GetNumAdsWatchedForUnlockingIAP (iapType);
    var numTimesIAPAdsWatched = currentCount + 1;

    Debug.LogErrorFormat ("Num times ads watched for IAP: {0} is {1}. Incrementing to {2}", iapType, currentCount, numTimesIAPAdsWatched);
    var tag = Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType) + "_ads_watched");
    ES2.Save (numTimesIAPAdsWatched, tag);
  }

  /// <summary>
  /// Base of every per-item tag. For example, Player_Druid gives "pref_Player_Druid". Callers
  /// append a suffix and pass the result through Utils.GetUnlockFreeVersionTag.
  /// </summary>
  private string GetIAPPrefTag (string iapType)
  {
    return string.Format ("pref_{0}", iapType);
  }

  public void UnlockIAPNonConsumable (string iapType)
  {
    // Saves the flag without checking the version. Listeners are told through IAPTypeUnlocked only
    // when a Context with an event manager exists. Otherwise only the stored flag and the
    // analytics event record the unlock.
    ES2.Save (true, Utils.GetUnlockFreeVersionTag (GetIAPPrefTag (iapType)));
    
    Analytics.CustomEvent (string.Format ("iapUnlocked-{0}", !string.IsNullOrEmpty (iapType) ? iapType : "none"));

    if (Context.Me != null && Context.Me.EventManager != null)
    {
      Context.Me.EventManager.SendEvent (EventId.IAPTypeUnlocked, iapType);
    }
  }

  public string GetPriceNonConsumable (string iapType)
  {
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    // Returns an empty string when no PurchaserIAP is attached or the item is already unlocked,
    // which is every item in the paid version.
    if (purchaserIAP != null && !this.IsIAPNonConsumableUnlocked (iapType))
    {
      return purchaserIAP.GetPriceStringForNonConsumable (iapType);
    }

    return string.Empty;
  }

  public bool PurchaseIAPNonConsumable (string iapType)
  {
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    // Returns false without trying a purchase when the component is missing or the item is already
    // unlocked. Otherwise it returns PurchaserIAP's own result.
    if (purchaserIAP != null && !this.IsIAPNonConsumableUnlocked(iapType))
    {
      return purchaserIAP.BuyIAPNonConsumable (iapType);
    }
    
    return false;
  }

  public bool IsUnlockedVersion ()
  {
    var result = false;

    // True for the paid version, for a free version whose full unlock is stored, or whenever
    // areGameModesUnlockedInFreeVersion is set. The last case makes the stored unlock irrelevant
    // while that flag is on.
    if (!this.IsFreeVersion || (this.IsFreeVersion && this.IsFreeVersionUnlocked) || (this.IsFreeVersion && this.areGameModesUnlockedInFreeVersion))
    {
      result = true;
    }
    
    return result;
  }

  /// <summary>
  /// Only the free version reads storage. If the tag is absent, IsFreeVersionUnlocked keeps its
  /// current value.
  /// </summary>
  public void TryCheckingIfFreeVersionUnlocked ()
  {
    if (!this.IsFreeVersion)
    {
      return;
    }
  
    string tag = Utils.GetUnlockFreeVersionTag ("pref_is_done");

    if (ES2.Exists (tag))
    {
      this.IsFreeVersionUnlocked = ES2.Load<bool> (tag);
    }
  }

  public void PurchaseFullVersion ()
  {
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    // Only starts a purchase while IsUnlockedVersion is false. With the default
    // areGameModesUnlockedInFreeVersion, this never happens.
    if (purchaserIAP != null && !this.IsUnlockedVersion ())
    {
      purchaserIAP.BuyFullGame ();
    }
  }

  public void RestorePurchases ()
  {
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    // Gated the same way as PurchaseFullVersion, so restore is skipped whenever the version
    // already counts as unlocked.
    if (purchaserIAP != null && !this.IsUnlockedVersion ())
    {
      purchaserIAP.RestorePurchases ();
    }
  }
  
  /// <summary>
  /// Consumables are not gated by version or unlock state. The call only needs the PurchaserIAP
  /// component.
  /// </summary>
  public void PurchaseConsumable (int consumableNum)
  {
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    if (purchaserIAP != null)
    {
      purchaserIAP.BuyConsumable (consumableNum);
    }
  }

  /// <summary>
  /// Returns an empty string when no PurchaserIAP is attached. Otherwise it returns whatever that
  /// component reports for the number.
  /// </summary>
  public string GetConsumablePriceString (int consumableNum)
  {
    string result = string.Empty;
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    if (purchaserIAP != null)
    {
      result = purchaserIAP.GetIAPConsumablePrice (consumableNum);
    }

    return result;
  }

  public string GetUnlockIAPPriceString ()
  {
    string result = string.Empty;
    PurchaserIAP purchaserIAP = this.gameObject.GetComponent<PurchaserIAP> ();

    if (purchaserIAP != null)
    {
      result = purchaserIAP.GetPriceStringForGameUnlock ();
    }
    
    return result;
  }

  /// <summary>
  /// The paid version returns early. Saving the flag lets TryCheckingIfFreeVersionUnlocked restore
  /// it on the next launch, and the event lets open screens react immediately.
  /// </summary>
  public void UnlockFreeVersion ()
  {
    if (!this.IsFreeVersion)
    {
      return;
    }
  
    this.IsFreeVersionUnlocked = true;

    ES2.Save (true, Utils.GetUnlockFreeVersionTag ("pref_is_done"));

    if (Context.Me != null && Context.Me.EventManager != null)
    {
      Context.Me.EventManager.SendEvent (EventId.AppFreeVersionUnlocked);
    }
  }

  /// <summary>
  /// Uses Utils.GetPrefTag rather than the unlock-tag helper. Each value is replaced only when its
  /// tag exists, so the inspector default or property default otherwise stays.
  /// </summary>
  void LoadPrefs ()
  {
    string tag = Utils.GetPrefTag ("pref_advanced_graphics_on");

    if (ES2.Exists (tag))
    {
      bool value = ES2.Load<bool> (tag);
      this.showAdvancedGraphics = value;
    }
    
    tag = Utils.GetPrefTag ("pref_high_score_quick_survival");
    
    if (ES2.Exists (tag))
    {
      this.QuickSurvivalHighScore = ES2.Load<int> (tag);
    }
    
    tag = Utils.GetPrefTag ("pref_max_days_infinite_mode");
    
    if (ES2.Exists (tag))
    {
      this.InfiniteModeDaysSurvived = ES2.Load<int> (tag);
    }
  }

  /// <summary>
  /// On Android, a shader level of 30 or less, no shadow support, or 256 MB or less of graphics
  /// memory rules it out. On any platform, showAdvancedGraphics must also be true. For example, an
  /// Android device with 512 MB and shader level 35 still returns false when that flag is off.
  /// </summary>
  public bool HasAdvancedGraphics ()
  {
    bool result = true;

    if (Application.platform == RuntimePlatform.Android)
    {
      if (SystemInfo.graphicsShaderLevel <= 30 || !SystemInfo.supportsShadows || SystemInfo.graphicsMemorySize <= 256)
      {
        result = false;
      }
    }

    if (result && !this.showAdvancedGraphics)
    {
      result = false;
    }

    return result;
  }

  private void HandleRemoteUpdate ()
  {
    // Every getter passes the current field as its fallback, so a key missing from remote settings
    // keeps the inspector or previous value instead of resetting it.
    this.daysLeftToWin = RemoteSettings.GetInt ("prop_days_total", this.daysLeftToWin);
    this.daysLeftToWinFreeVersion = RemoteSettings.GetInt ("prop_days_total_free_version", this.daysLeftToWinFreeVersion);

    this.gameSecsInDay = RemoteSettings.GetInt ("prop_day_duration_secs", this.gameSecsInDay);
    this.extraGameSecsInFirstDay = RemoteSettings.GetInt ("prop_extra_game_secs_first_day", this.extraGameSecsInFirstDay);
    this.gameSecsInNight = RemoteSettings.GetInt ("prop_night_duration_secs", this.gameSecsInNight);
    
    this.enemyNumIncrementPerDay = RemoteSettings.GetFloat ("prop_enemy_increment_per_day", this.enemyNumIncrementPerDay);
    this.enemyNumIncrementPerDayHard = RemoteSettings.GetFloat ("prop_enemy_increment_per_day_hard", this.enemyNumIncrementPerDayHard);

    this.maxEnemies = RemoteSettings.GetInt ("prop_max_enemies", this.maxEnemies);
    this.maxEnemiesHard = RemoteSettings.GetInt ("prop_max_enemies_hard", this.maxEnemiesHard);
    
    this.resourceFood = RemoteSettings.GetInt ("prop_res_food_initial", this.resourceFood);
    this.resourceWood = RemoteSettings.GetInt ("prop_res_wood_initial", this.resourceWood);
    this.resourceGold = RemoteSettings.GetInt ("prop_res_stone_initial", this.resourceGold);
    
    this.resourceFoodQuickSurvival = RemoteSettings.GetInt ("prop_res_food_initial_quicksurvival", this.resourceFoodQuickSurvival);
    this.resourceWoodQuickSurvival = RemoteSettings.GetInt ("prop_res_wood_initial_quicksurvival", this.resourceWoodQuickSurvival);
    this.resourceGoldQuickSurvival = RemoteSettings.GetInt ("prop_res_stone_initial_quicksurvival", this.resourceGoldQuickSurvival);
    
    this.resourceFoodMax = RemoteSettings.GetInt ("prop_res_food_max", this.resourceFoodMax);
    this.resourceWoodMax = RemoteSettings.GetInt ("prop_res_wood_max", this.resourceWoodMax);
    this.resourceGoldMax = RemoteSettings.GetInt ("prop_res_gold_max", this.resourceGoldMax);

    this.thirdPersonCamFollowDistance = RemoteSettings.GetFloat ("prop_3rd_cam_follow_distance", this.thirdPersonCamFollowDistance);
    this.thirdPersonCamHeight = RemoteSettings.GetFloat ("prop_3rd_cam_follow_height", this.thirdPersonCamHeight);

    this.enemyMaxHealth = RemoteSettings.GetFloat ("prop_unit_enemy_health_max", this.enemyMaxHealth);
    this.enemyMaxAttack = RemoteSettings.GetFloat ("prop_unit_enemy_attack_max", this.enemyMaxAttack);
    
    this.enemyMaxHealthHard = RemoteSettings.GetFloat ("prop_unit_enemy_health_max_hard", this.enemyMaxHealthHard);
    this.enemyMaxAttackHard = RemoteSettings.GetFloat ("prop_unit_enemy_attack_max_hard", this.enemyMaxAttackHard);

    this.enemyHealthIncreaseInInfiniteMode = RemoteSettings.GetFloat ("prop_unit_enemy_health_inc_infinite_mode", this.enemyHealthIncreaseInInfiniteMode);
    this.enemyAttackIncreaseInInfiniteMode = RemoteSettings.GetFloat ("prop_unit_enemy_attack_inc_infinite_mode", this.enemyAttackIncreaseInInfiniteMode);

    this.enemyHealthIncreaseInInfiniteModeHard = RemoteSettings.GetFloat ("prop_unit_enemy_health_inc_infinite_mode_hard", this.enemyHealthIncreaseInInfiniteModeHard);
    this.enemyAttackIncreaseInInfiniteModeHard = RemoteSettings.GetFloat ("prop_unit_enemy_attack_inc_infinite_mode_hard", this.enemyAttackIncreaseInInfiniteModeHard);

    this.showLeaderboardButton = RemoteSettings.GetBool ("prop_ui_show_leaderboard_button", this.showLeaderboardButton);
    this.showAchievementsButton = RemoteSettings.GetBool ("prop_ui_show_achievements_button", this.showAchievementsButton);
    this.incrementEnemyDifficultyInAllModes = RemoteSettings.GetBool ("prop_should_increase_enemy_difficulty_all_modes", this.incrementEnemyDifficultyInAllModes);

    this.creepRespawnTimeMin = RemoteSettings.GetFloat ("prop_creep_respawn_time_min", this.creepRespawnTimeMin);
    this.creepRespawnTimeMax = RemoteSettings.GetFloat ("prop_creep_respawn_time_max", this.creepRespawnTimeMax);
    this.creepFightEnabled = RemoteSettings.GetBool ("prop_creep_fight_enabled", this.creepFightEnabled);
    this.creepFightUseRandomPos = RemoteSettings.GetBool ("prop_creep_fight_use_random_pos", this.creepFightUseRandomPos);
    this.creepsFightTimeMin = RemoteSettings.GetFloat ("prop_creep_fight_time_min", this.creepsFightTimeMin);
    this.creepsFightTimeMax = RemoteSettings.GetFloat ("prop_creep_fight_time_max", this.creepsFightTimeMax);
    
    this.capturedAttackStatMultiplier = RemoteSettings.GetFloat ("prop_capturable_attack_stat_multiplier", this.capturedAttackStatMultiplier);
    this.capturedHealthStatMultiplier = RemoteSettings.GetFloat ("prop_capturable_health_stat_multiplier", this.capturedHealthStatMultiplier);
    this.capturedVisionRangeMultiplier = RemoteSettings.GetFloat ("prop_capturable_vision_stat_multiplier", this.capturedVisionRangeMultiplier);
    this.closestTeammateAttackerVisionMultiplier = RemoteSettings.GetFloat ("prop_closest_teammate_attacker_vision_multiplier", this.closestTeammateAttackerVisionMultiplier);

    this.heroRespawnTime = RemoteSettings.GetFloat ("prop_hero_respawn_time", this.heroRespawnTime);
    this.daysAfterRateGameButtonShown = RemoteSettings.GetInt ("prop_days_rate_game_button_shown", this.daysAfterRateGameButtonShown);
    this.numSFXPerFrame = RemoteSettings.GetInt ("prop_num_sfx_per_frame", this.numSFXPerFrame);
    this.researchMaxLevel = RemoteSettings.GetInt ("prop_research_max_level", this.researchMaxLevel);
    this.shipCost = RemoteSettings.GetInt ("prop_ship_cost", this.shipCost);
    this.modForShowingSupportPopup = RemoteSettings.GetInt ("prop_mod_show_support_popup", this.modForShowingSupportPopup);

    this.showToggleViewButtonOnNonMobilePlatform = RemoteSettings.GetBool ("prop_show_toggle_view_button_on_non_mobile_platform", this.showToggleViewButtonOnNonMobilePlatform);

    this.rateButtonRedirectToAppStorePage = RemoteSettings.GetBool ("prop_rate_button_redirect_appstore_page", this.rateButtonRedirectToAppStorePage);

    this.isAdsEnabled = RemoteSettings.GetBool ("prop_is_ads_enabled", this.isAdsEnabled);
    this.isAdsOnDeveloperPopupEnabled = RemoteSettings.GetBool ("prop_is_ads_on_developer_popup_enabled", this.isAdsOnDeveloperPopupEnabled);
    this.showAdsBeforeFirstGame = RemoteSettings.GetBool ("prop_show_ads_before_first_game", this.showAdsBeforeFirstGame);
    this.showCharacterTryButton = RemoteSettings.GetBool ("prop_show_character_try_button", this.showCharacterTryButton);
    this.showCharacterAdsButton = RemoteSettings.GetBool ("prop_show_character_ads_button", this.showCharacterAdsButton);

    this.numAdsToWatchToUnlockDruid = RemoteSettings.GetInt ("prop_num_ads_to_watch_to_unlock_druid", this.numAdsToWatchToUnlockDruid);
    this.numAdsToWatchToUnlockGypsy = RemoteSettings.GetInt ("prop_num_ads_to_watch_to_unlock_gypsy", this.numAdsToWatchToUnlockGypsy);
    this.numAdsToWatchToUnlockKing = RemoteSettings.GetInt ("prop_num_ads_to_watch_to_unlock_king", this.numAdsToWatchToUnlockKing);

    this.show3rdPersonControls = RemoteSettings.GetBool ("prop_show_3rd_person_controls", this.show3rdPersonControls);

    this.show3rdPersonControlsTutorial = RemoteSettings.GetBool ("prop_show_3rd_person_controls_tutorial", this.show3rdPersonControlsTutorial);
    this.show3rdPersonControlsOptionsButton = RemoteSettings.GetBool ("prop_show_3rd_person_controls_options_button", this.show3rdPersonControlsOptionsButton);
    // Replaces the value LoadPrefs read from storage whenever this key is present.
    this.showAdvancedGraphics = RemoteSettings.GetBool ("prop_show_advanced_graphics", this.showAdvancedGraphics);
    this.showDepthOfField = RemoteSettings.GetBool ("prop_show_depth_of_field", this.showDepthOfField);
    this.showHealButton = RemoteSettings.GetBool ("prop_show_heal_button", this.showHealButton);
    this.showStanceOptions = RemoteSettings.GetBool ("prop_show_stance_options", this.showStanceOptions);
    this.showStanceUIOptionsButton = RemoteSettings.GetBool ("prop_show_stance_UI_options_popup_button", this.showStanceUIOptionsButton);
    this.canReviveFailedGames = RemoteSettings.GetBool ("prop_can_revive_failed_games", this.canReviveFailedGames);

    this.followHeroNumLimit = RemoteSettings.GetInt ("prop_num_warriors_follow_hero_limit", this.followHeroNumLimit);

    this.isCaptureEnabled = RemoteSettings.GetBool ("prop_is_capture_enabled", this.isCaptureEnabled);

    this.maxNumEnemyTowersTowerRushMode = RemoteSettings.GetInt ("prop_num_enemy_towers_in_tower_rush_mode", this.maxNumEnemyTowersTowerRushMode);
    quickSurvivalNumResourcesPerSec = RemoteSettings.GetFloat ("prop_quick_survival_resources_per_sec", this.quickSurvivalNumResourcesPerSec);
    this.quickSurvivalNumEnemiesIncreasePerWave = RemoteSettings.GetFloat ("prop_quick_survival_enemies_increase_per_wave", this.quickSurvivalNumEnemiesIncreasePerWave);
    this.quickSurvivalMaxEnemiesPerWave = RemoteSettings.GetInt ("prop_quick_survival_enemies_max_per_wave", this.quickSurvivalMaxEnemiesPerWave);
    
    this.standaloneZoomAmountMouseWheel = RemoteSettings.GetFloat ("prop_standalone_mouse_wheel_zoom_amount", this.standaloneZoomAmountMouseWheel);
    
    this.developerPopupTitle = RemoteSettings.GetString("prop_developer_popup_title", this.developerPopupTitle);

    // Sent only after every field is updated, so listeners see the complete new set. It is skipped
    // when no Context or event manager exists.
    if (Context.Me != null && Context.Me.EventManager != null)
    {
      Context.Me.EventManager.SendEvent (EventId.RemoteSettingsUpdated);
    }
  }

  public int GetDaysLeftToWin()
  {
    // With the defaults of 5 and 5, both branches return 5. Only a remote update or an inspector
    // change makes the version matter.
    return this.IsUnlockedVersion () ? this.daysLeftToWin : this.daysLeftToWinFreeVersion;
  }

  public void Update ()
  {
  }
}
