/*
 * Wraps iCloud key-value storage, iCloud saved games and Game Center behind methods that return
 * early or log a warning instead of throwing. Construction only subscribes to iCloud's init
 * callback. A successful result sets IsiCloudReady and hooks the saved-game callbacks, and every
 * iCloud save, load or score call except Fetch returns early until then. Game Center starts
 * lazily: LoginToGameCenter, ShowLeaderBoard and ShowAchievements call InitGameCenter, and
 * OnAuthFinished sets IsGameCenterReady and replays a pending leaderboard or achievement request.
 * Score and achievement submissions are dropped, not queued, while Game Center is not ready.
 */
using UnityEngine;

public class iOSManagers {

    public iOSManagers() {
        InitiCloud();
    }

    public void OpenRatingPage() {
        PaperPlaneTools.RateBox.Instance.Show();

        // The rate box always shows; the App Store rating page also opens only when the
        // DebugEngine flag is set.
        if (DebugEngine.Instance.rateButtonRedirectToAppStorePage) {
            IOSNativeUtility.RedirectToAppStoreRatingPage();
        }
    }

    public bool IsATestflightBuild() {
        return false;
    }


    #region bool properties

    private bool IsiCloudReady {
        get;
        set;
    }

    private bool IsGameCenterReady {
        get;
        set;
    }


    /// <summary>
    /// Set on a failed or canceled sign-in. It stops LoginToGameCenter from trying again, while
    /// ShowLeaderBoard and ShowAchievements still re-initialize.
    /// </summary>
    private bool HasGameCenterAuthFailed {
        get;
        set;
    }

    /// <summary>
    /// Requests made before sign-in finished, which OnAuthFinished replays.
    /// </summary>
    private bool IsLeaderboardRequested {
        get;
        set;
    }

    private bool IsAchievementRequested {
        get;
        set;
    }

    #endregion

    #region local methods

    private void InitiCloud() {
        IsiCloudReady = false;
        try {
            // Subscribing can throw; in that case a warning is logged and IsiCloudReady stays
            // false, so every checked iCloud call does nothing.
            iCloudManager.OnCloudInitAction += OnCloudInitAction;
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error initializing iCloud: {0}", e.Message);
        }
    }

    private void OnCloudInitAction(SA.Common.Models.Result result) {
        if (result.IsSucceeded) {
            IsiCloudReady = true;

            // Saved-game results are logged only after a successful init, so a Fetch made before
            // then produces no fetch log.
            ISN_GameSaves.ActionGameSaved += HandleActionGameSaved;
            ISN_GameSaves.ActionSavesFetched += HandleActionSavesFetched;

            Debug.LogFormat("iCloud initialization Success!");
        }
        else {
            Debug.LogWarningFormat("iCloud initialization failed!");
        }
    }

    #endregion

    #region High Scores

    /// <summary>
    /// Sync the high score on iCloud.
    /// </summary>
    public void SyncHighScoreiCloud() {

        if (!IsiCloudReady) {
            return;
        }

        try {
            // The handler is attached per request and detaches itself on the first response, so
            // each sync handles one reply.
            iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
            iCloudManager.Instance.requestDataForKey(Constants.ICLOUD_HIGHSCORE);
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error saving score to iCloud: {0}", e.Message);
        }
    }

    private void OnCloudDataReceivedAction(iCloudData data) {

        try {

            // Detached first, so a later exception in the handler still leaves no subscription
            // behind.
            iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;

            if (!data.IsEmpty) {

                if (data.key == Constants.ICLOUD_HIGHSCORE) {

                    // The float value is truncated, e.g. 1234.9 becomes 1234; zero or negative
                    // cloud scores are ignored.
                    int iCloudScore = (int)data.floatValue;
                    if (iCloudScore <= 0) {
                        return;
                    }

                    int localPrefScore = 0;

                    if (iCloudScore > localPrefScore) {
                        Debug.LogFormat("Updating local pref with iCloud's high score: {0}", iCloudScore);
                    }
                    else if (iCloudScore < localPrefScore) {
                        // Local pref is larger, submit to iCloud
                        SubmitScoreToiCloud(localPrefScore);
                        Debug.LogFormat("Submitting high score to iCloud: {0}", localPrefScore);
                    }
                }
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error retrieving score from iCloud: {0}", e.Message);
        }
    }

    private void SubmitScoreToiCloud(int score) {

        if (!IsiCloudReady) {
            return;
        }

        try {
            // The score is stored as a float under the same key the sync reads.
            iCloudManager.Instance.setFloat(Constants.ICLOUD_HIGHSCORE, score);
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error saving score to iCloud: {0}", e.Message);
        }
    }

    #endregion

    #region Game Center

    #region init

    private void InitGameCenter() {

        // Readiness is reset on every init until a new auth result arrives.
        IsGameCenterReady = false;
        try {
            // The handler is removed before it is added, so repeated inits run it once per auth
            // result.
            GameCenterManager.OnAuthFinished -= OnAuthFinished;
            GameCenterManager.OnAuthFinished += OnAuthFinished;
            GameCenterManager.Init();
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error initializing game center: {0}", e.Message);
        }
    }

    private void OnAuthFinished(SA.Common.Models.Result res) {

        Context.Log("Auth finished");

        if (res.IsSucceeded) {
            
            IsGameCenterReady = true;
            Context.Log("Game Center ready");

            // We can execute possible non-processed commands:
            if (IsLeaderboardRequested) {
                // A pending leaderboard request wins; a pending achievement request is replayed
                // only when no leaderboard was asked for.
                ShowLeaderBoard();
            } else if (IsAchievementRequested) {
                ShowAchievements();
            }

            Debug.LogFormat("Player authenticated. Id: {0}, Alias: {1}", GameCenterManager.Player.Id, GameCenterManager.Player.Alias);
        }
        else {
            Debug.LogWarning("Game Center: Player authentication failed/canceled.");
            // Only this flag records the failure; IsGameCenterReady stays false, as set by
            // InitGameCenter.
            HasGameCenterAuthFailed = true;
        }
    }

    private int GetRemoteScore(string leaderBoardId) {

        GK_Score remoteScore = null;

        try {

            if (IsGameCenterReady) {

                GK_Leaderboard board = GameCenterManager.GetLeaderboard(leaderBoardId);
                remoteScore = board.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error getting leaderboard score from game center: {0}", e.Message);
        }

        // -1 stands for no score: Game Center not ready, a lookup exception, or no entry for the
        // player. The 64-bit score is cast to int.
        return remoteScore != null ? (int)remoteScore.LongScore : -1;
    }

    public void LoginToGameCenter() {

        Context.Log("Login to Game center called");

        try {

            // Init runs only when Game Center is not ready, the player is not already
            // authenticated and no earlier sign-in failed.
            if (!IsGameCenterReady && !GameCenterManager.IsPlayerAuthenticated && !HasGameCenterAuthFailed) {

                InitGameCenter();

                Context.Log("LoginToGameCenter: Init game center");
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error logging on to game center: {0}", e.Message);
        }
    }
    #endregion

    #region leaderboard

    public void ShowLeaderBoard() {

        // Before sign-in the request is remembered and InitGameCenter starts auth; OnAuthFinished
        // calls this method again once ready.
        if (!IsGameCenterReady) {
            IsLeaderboardRequested = true;
            InitGameCenter();
            return;
        }

        try {
            
            // While gameplay is active the request is dropped, not deferred.
            if (!Context.Me.IsGameplayActive()) {
                GameCenterManager.ShowLeaderboards();
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error showing game center leaderboard: {0}", e.Message);
        }
        finally {
            // Cleared in all cases, including when the display was skipped or threw.
            IsLeaderboardRequested = false;
        }
    }

    /// <summary>
    /// Submits the score to game center.
    /// </summary>
    /// <param name="newScore">New score.</param>
    public void SubmitScoreToLeaderboard(int newScore, string leaderBoardId) {

        // Scores reported before sign-in are dropped.
        if (!IsGameCenterReady) {
            return;
        }

        try {
            GameCenterManager.ReportScore(newScore, leaderBoardId, 0);
            Context.Log("Score reported to leaderboard ("+ leaderBoardId +"): " + newScore);
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error reporting game center score: {0}, to leaderboard: {1}", e.Message, leaderBoardId);
        }
    }
    #endregion

    #region achievements

    public void RegisterAchievement(string achievementId) {

        // Silently ignored before sign-in.
        if (IsGameCenterReady) {
            GameCenterManager.RegisterAchievement(achievementId);
        }
    }

    public void ShowAchievements() {

        if (!IsGameCenterReady) {
            // Same deferral as ShowLeaderBoard, but OnAuthFinished replays it only when no
            // leaderboard request is pending.
            IsAchievementRequested = true;
            InitGameCenter();
            return;
        }

        try {
            if (!Context.Me.IsGameplayActive()) {
                GameCenterManager.ShowAchievements();
            }
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error showing game center achievements popup: {0}", e.Message);
        }
        finally {
            IsAchievementRequested = false;
        }
    }

    public void SubmitAchievement(float percent, string achievementId) {

        if (!IsGameCenterReady) {
            return;
        }

        try {
            GameCenterManager.SubmitAchievement(percent, achievementId, true);
        }
        catch (System.Exception e) {
            Debug.LogWarningFormat("Error reporting game center achievement percent: {0}, for achievement: {1}", e.Message, achievementId);
        }
    }

    #endregion
    #endregion

    #region save games
    /// <summary>
    /// Saves the game to iCloud.
    /// </summary>
    public void SaveGameiCloud(byte[] data, string filename) {

        // A save made before iCloud is ready is dropped.
        if (!IsiCloudReady) {
            return;
        }
        ISN_GameSaves.Instance.SaveGame(data, filename); 
    }

    /// <summary>
    /// Fetches the iCloud saved games.
    /// </summary>
    public void Fetch() {
        // This method does not check IsiCloudReady; its result reaches HandleActionSavesFetched
        // only if the init callback subscribed that handler.
        ISN_GameSaves.Instance.FetchSavedGames();
    }

    private void HandleActionSavesFetched(GK_FetchResult res) {

        if (res.IsSucceeded) {
            Debug.Log(res.SavedGames.Count + " saves loaded");
        } else {
            Debug.Log("Failed: " + res.Error.Message);
        }
    }

    /// <summary>
    /// Loads the saved game from iCloud.
    /// </summary>
    public void LoadGameiCloud(GK_SavedGame save) {

        // A load before iCloud is ready does nothing and raises no event.
        if (!IsiCloudReady) {
            return;
        }

        // The handler is removed before it is added, so loading the same save twice runs
        // HandleActionDataLoaded once per load.
        save.ActionDataLoaded -= HandleActionDataLoaded;
        save.ActionDataLoaded += HandleActionDataLoaded;
        save.LoadData();
    }

    private void HandleActionDataLoaded(GK_SaveDataLoaded res) {

        if (res.IsSucceeded) {
            Debug.Log("Data loaded. data Length: " + res.SavedGame.Data.Length);
            // Hands the raw save bytes and the save's id to listeners of GameLoadedFromiCloud.
            Context.Me.EventManager.SendEvent(EventId.GameLoadedFromiCloud, res.SavedGame.Data, res.SavedGame.Id);
        } else {
            Debug.Log("Failed: " + res.Error.Message);
        }
    }

    private void HandleActionGameSaved(GK_SaveResult res) {

        if (res.IsSucceeded) {
            Debug.Log("Saved"); 
        } else {
            Debug.Log("Failed: " + res.Error.Message);
        }
    }
    #endregion
}
