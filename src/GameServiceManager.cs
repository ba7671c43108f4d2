/*
 * Keeps the local player's best score, nearby friend scores and achievement unlock states, and
 * syncs them with the mobile game service. Awake loads saved state, subscribes to connect and
 * disconnect events and reconnects by itself if the last session ended logged in. On connect,
 * stored achievements are sent, the player's identity and score are posted, and any leaderboard or
 * achievement screen requested while offline is opened. RefreshScores requests friend scores and
 * takes a lock; refreshScores runs when they arrive, rebuilds the friend list and releases the
 * lock, which ScoresAtIndex honours.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class GameServiceManager : MonoBehaviour
{
    const int maxFriendScores = 10;
    const int scoreThreshold = 50;
    const string cleverGirlAchievementStr = "cleverGirlAchievement";
    const string magicWordAchievementStr = "magicWordAchievement";
    const string gottaGoAchievementStr = "gottaGoAchievement";
    const string jurassicSurvivorAchievementStr = "jurassicSurvivorAchievement";
    const string jurassicHeroAchievementStr = "jurassicHeroAchievement";

    /// <summary>
    /// A score with its rank relative to the local player; the player's own entry uses 0 and
    /// friends get their rank minus the player's.
    /// </summary>
    public class TopScore
    {
        public long score;
        public int relativeRank;
        public GameServicePlayerTemplate playerTemplate;

        public TopScore(long score, int relativeRank, GameServicePlayerTemplate playerTemplate)
        {
            this.score = score;
            this.relativeRank = relativeRank;
            this.playerTemplate = playerTemplate;
        }
    }

    List<TopScore> friendScores;
    TopScore playerScore;

    UM_Leaderboard UMLeaderboard;

    bool refreshingScores = false;

    static GameServiceManager _instance = null;
    public static GameServiceManager Instance
    {
        get
        {
            // Found lazily with FindObjectOfType on first access, so it is null while no such
            // object is loaded.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameServiceManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Set when a screen or refresh is requested before a connection exists; OnPlayerConnected acts
    /// on each flag once and resets it first.
    /// </summary>
    bool showTopScoresOnConnect = false;
    bool showAchievementsOnConnect = false;
    bool refreshScoresOnConnect = false;

    int cleverGirlAchievement = 0;
    int magicWordAchievement = 0;
    int gottaGoAchievement = 0;
    int jurassicSurvivorAchievement = 0;
    int jurassicHeroAchievement = 0;

    void Awake()
    {
        // The object persists across scene loads, keeping scores and the event subscriptions
        // alive.
        DontDestroyOnLoad(gameObject);

        LoadAchievementsState();

        // The saved top score seeds the local entry, with placeholder "Me" names until
        // UpdatePlayerInfo replaces them after connecting.
        playerScore = new TopScore(PlayerPrefs.HasKey("topScore") ? PlayerPrefs.GetInt("topScore") : 0, 0,
            new GameServicePlayerTemplate(new GameCenterPlayerTemplate(string.Empty, "Me", "Me"),
                new GooglePlayerTemplate(string.Empty, "Me", string.Empty, string.Empty, "0", "0")));

        friendScores = new List<TopScore>();
        
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

        // A stored value of 1 means the last session ended connected, so it reconnects silently
        // and schedules a score refresh for when the connection arrives.
        if (PlayerPrefs.HasKey("hasLoggedIn") && PlayerPrefs.GetInt("hasLoggedIn") == 1)
        {
            refreshScoresOnConnect = true;
            SA_Singleton<UM_GameServiceManager>.instance.Connect();
        }

        UMLeaderboard = UltimateMobileSettings.Instance.GetLeaderboardById("Top Hop Score");
    }

    void OnPlayerConnected()
    {
        Debug.Log("GSM: OnPlayerConnected");
        PlayerPrefs.SetInt("hasLoggedIn", 1);
        // Stored achievements are pushed first, then the player's identity is refreshed, then the
        // top score is force-submitted even if it equals the stored one, before any deferred
        // requests run.
        UploadPendingAchievements();
        UpdatePlayerInfo();
        PostTopScore(GameData.GetTopScore(), true);

        if (refreshScoresOnConnect)
        {
            refreshScoresOnConnect = false;
            RefreshScores();
        }

        if (showTopScoresOnConnect)
        {
            showTopScoresOnConnect = false;
            ShowTopScores();
        }

        if (showAchievementsOnConnect)
        {
            showAchievementsOnConnect = false;
            ShowAchievements();
        }
    }

    void OnPlayerDisconnected()
    {
        Debug.Log("GSM: OnPlayerDisconnected");
        // Clearing the flag stops Awake from reconnecting on the next launch.
        PlayerPrefs.SetInt("hasLoggedIn", 0);
        ClearScores();
        Debug.Log("GSM: OnPlayerDisconnected state=" + SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate);
    }

    void ClearScores()
    {
        Debug.Log("GSM: ClearScores");
        friendScores.Clear();
    }

    public void Disconnect()
    {
        Debug.Log("GSM: Disconnect");
        SA_Singleton<UM_GameServiceManager>.instance.Disconnect();
    }

    public void Connect()
    {
        Debug.Log("GSM: Connect");
        SA_Singleton<UM_GameServiceManager>.instance.Connect();
    }

    void UpdatePlayerInfo()
    {
        GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.player;
        if (player != null)
        {
            // Only the Google Play player slot is filled; the other slot is null. An image load is
            // requested when no avatar exists yet but a high-resolution one is available.
            playerScore.playerTemplate = new GameServicePlayerTemplate(null, player);

            if (playerScore.playerTemplate.Avatar == null && player.hasHiResImage)
            {
                player.LoadImage();
            }
        }
        Debug.Log("GSM: UpdatePlayerInfo: " + playerScore.playerTemplate.Name + ". " + (playerScore.playerTemplate.Avatar == null ? "Has no image." : "Has an image."));
    }

    public bool IsConnected() { return GooglePlayConnection.CheckState(); }

    public void ShowTopScores()
    {
        Debug.Log("GSM: ShowTopScores");

        if (!IsConnected())
        {
            Debug.Log("GSM: ShowTopScores: not connected");

            // The request is remembered and a connection started, so the leaderboard opens from
            // OnPlayerConnected.
            showTopScoresOnConnect = true;
            Connect();

            return;
        }

        if (UMLeaderboard == null)
        {
            Debug.Log("GSM: ShowTopScores: not connected");

            return;
        }

        Debug.Log("GSM: ShowTopScores: showing leaderboard UI");

        SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI(UMLeaderboard);
        RefreshScores();
    }

    public void ShowAchievements()
    {
        Debug.Log("GSM: ShowAchievements");
        if (!IsConnected())
        {
            Debug.Log("GSM: ShowAchievements: not connected");

            showAchievementsOnConnect = true;
            Connect();
            return;
        }

        Debug.Log("GSM: ShowAchievements: showing achievement UI");

        SA_Singleton<UM_GameServiceManager>.instance.ShowAchievementsUI();
        RefreshScores();
    }

    public void PostTopScore(long score, bool forceSubmit = false)
    {
        Debug.Log("GSM: PostTopScore: " + score);

        // && binds tighter than ||, so this reads as score above the stored one, or equal and
        // forced. With 120 stored, posting 120 does nothing unless forced, while posting 130
        // updates the stored value even offline, where nothing is submitted.
        if (score > playerScore.score || score == playerScore.score && forceSubmit)
        {
            playerScore.score = score;

            if (!IsConnected() || UMLeaderboard == null) { return; }

            SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(UMLeaderboard, score);
        }
    }

    void RefreshScores()
    {
        Debug.Log("GSM: RefreshScores");

        if (UMLeaderboard == null)
        {
            Debug.Log("GSM: RefreshScores: NULL leaderboard!");

            return;
        }

        // The flag keeps a single request in flight; only refreshScores, reached through the
        // listener added below, clears it.
        if (refreshingScores)
        {
            Debug.Log("GSM: RefreshScores: Already refreshing scores (LOCK); abort");

            return;
        }

        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_request_received", refreshScores);

        refreshingScores = true;
        Debug.Log("GSM: RefreshScores: LOCK");

        // Asks for friend scores around the player over all time; the result arrives through the
        // score_request_received event.
        SA_Singleton<GooglePlayManager>.instance.LoadPlayerCenteredScores(UMLeaderboard.AndroidId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 5);
    }

    void refreshScores(ISN_Result res = null)
    {
        Debug.Log("GSM: refreshScores");

        // The friend list is emptied first, so a callback that arrives while disconnected leaves
        // it empty.
        ClearScores();

        // The listener is removed before the connection check, so an early exit does not leave it
        // attached.
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_request_received", refreshScores);

        if (!IsConnected() || UMLeaderboard == null)
        {
            refreshingScores = false;
            Debug.Log("GSM: refreshScores: UNLOCK");
            return;
        }

        Debug.Log("GSM: refreshScores: GetLeaderBoard");

        GPLeaderBoard leaderboard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(UMLeaderboard.AndroidId);

        if (leaderboard != null)
        {
            Debug.Log("GSM: refreshScores: GetCurrentPlayerScore");

            GPScore currentPlayerScore = leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);

            // A rank of -1 is treated as having no ranking, which leaves the friend list empty.
            if (currentPlayerScore != null && currentPlayerScore.rank != -1)
            {
                Debug.Log("GSM: refreshScores: score valid");

                // The higher of the local and server scores is kept and written to GameData,
                // truncated to int.
                if (currentPlayerScore.score > playerScore.score)
                {
                    playerScore.score = currentPlayerScore.score;
                }

                GameData.SubmitScore((int)playerScore.score);

                int currentPlayerRank = currentPlayerScore.rank;

                // Ranks within five of the player's are scanned, clamped to 1 and 100, skipping
                // the player's own: rank 7 scans 2 to 12 and rank 3 scans 1 to 8. Missing entries
                // and scores below 50 are dropped.
                List<GPScore> listOfScores = new List<GPScore>();

                Debug.Log("GSM: refreshScores: myScore=" + playerScore.score + ", myRank=" + currentPlayerScore.rank);

                // Range of ranks to check
                for (int i = Mathf.Max(1, currentPlayerRank - maxFriendScores / 2);
                    i <= Mathf.Min(currentPlayerRank + maxFriendScores / 2, 100);
                    i++)
                {
                    if (i != currentPlayerRank)
                    {
                        GPScore score = leaderboard.GetScore(i, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);

                        if (score != null && score.score >= scoreThreshold)
                        {
                            Debug.Log("GSM: refreshScores: Adding score " + score.playerId + ", " + score.score);

                            listOfScores.Add(score);
                        }
                    }
                }

                // Friends whose player record is not loaded are skipped. A friend at rank 9
                // against the player's rank 7 gets a relative rank of 2.
                foreach (GPScore score in listOfScores)
                {
                    GooglePlayerTemplate player =
                        SA_Singleton<GooglePlayManager>.instance.GetPlayerById(score.playerId);

                    if (player != null)
                    {
                        Debug.Log("GSM: refreshScores: Player: " + player.name + ", " + score.score + ", " + (score.rank - currentPlayerRank) + ": " + (player.icon != null));

                        TopScore topScore = 
                            new TopScore(score.score, score.rank - currentPlayerRank, 
                                new GameServicePlayerTemplate(null, player));

                        if (topScore.playerTemplate.Avatar == null && player.hasHiResImage)
                        {
                            player.LoadImage();
                        }

                        friendScores.Add(topScore);
                    }
                }
            }
        }

        // The lock is released on both the early-exit path and here, whether or not any scores
        // were found.
        refreshingScores = false;
        Debug.Log("GSM: refreshScores: UNLOCK");
    }

    /// <summary>
    /// Builds a new list of entries whose score equals index. The player's own entry is added even
    /// while a refresh holds the lock, but friend entries are searched only when it is free.
    /// </summary>
    public List<TopScore> ScoresAtIndex(int index)
    {
        List<TopScore> scoresAtIndex =new List<TopScore>();

        if (playerScore.score == index) { scoresAtIndex.Add(playerScore); }

        if (refreshingScores)
        {
            Debug.Log("GSM: ScoresAtIndex: LOCKED; aborting");

            return scoresAtIndex;
        }

        foreach(TopScore topScore in friendScores)
        {
            if (topScore.score == index) { scoresAtIndex.Add(topScore); }
        }

        return scoresAtIndex;
    }

    public TopScore PlayerScore() { return playerScore; }

    void LoadAchievementsState()
    {
        if (PlayerPrefs.HasKey(cleverGirlAchievementStr))
        {
            cleverGirlAchievement = PlayerPrefs.GetInt(cleverGirlAchievementStr);
        }
        if (PlayerPrefs.HasKey(magicWordAchievementStr))
        {
            magicWordAchievement = PlayerPrefs.GetInt(magicWordAchievementStr);
        }
        if (PlayerPrefs.HasKey(gottaGoAchievementStr))
        {
            gottaGoAchievement = PlayerPrefs.GetInt(gottaGoAchievementStr);
        }
        if (PlayerPrefs.HasKey(jurassicSurvivorAchievementStr))
        {
            jurassicSurvivorAchievement = PlayerPrefs.GetInt(jurassicSurvivorAchievementStr);
        }
        if (PlayerPrefs.HasKey(jurassicHeroAchievementStr))
        {
            jurassicHeroAchievement = PlayerPrefs.GetInt(jurassicHeroAchievementStr);
        }
    }

    /// <summary>
    /// Unlock states are 0 for not unlocked, 1 for unlocked while offline, and 2 for sent to the
    /// service. The state is saved under the same key used as the service id, which
    /// LoadAchievementsState reads on the next launch. Unknown values return before anything is
    /// saved.
    /// </summary>
    public void UnlockAchievement(AchievementType achievement)
    {
        string achievementStr = string.Empty;
        switch (achievement)
        {
            case AchievementType.CLEVERGIRL:
                {
                    achievementStr = cleverGirlAchievementStr;

                    break;
                }
            case AchievementType.MAGICWORD:
                {
                    achievementStr = magicWordAchievementStr;

                    break;
                }
            case AchievementType.GOTTAGO:
                {
                    achievementStr = gottaGoAchievementStr;

                    break;
                }
            case AchievementType.SURVIVOR:
                {
                    achievementStr = jurassicSurvivorAchievementStr;

                    break;
                }
            case AchievementType.HERO:
                {
                    achievementStr = jurassicHeroAchievementStr;

                    break;
                }
            default:
                {
                    return;
                }
        }
        int unlockState = 0;
        if (!IsConnected())
        {
            unlockState = 1;
        }
        else
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement(achievementStr);
            unlockState = 2;
        }

        switch (achievement)
        {
            case AchievementType.CLEVERGIRL:
                {
                    cleverGirlAchievement = unlockState;

                    break;
                }
            case AchievementType.MAGICWORD:
                {
                    magicWordAchievement = unlockState;

                    break;
                }
            case AchievementType.GOTTAGO:
                {
                    gottaGoAchievement = unlockState;

                    break;
                }
            case AchievementType.SURVIVOR:
                {
                    jurassicSurvivorAchievement = unlockState;

                    break;
                }
            case AchievementType.HERO:
                {
                    jurassicHeroAchievement = unlockState;

                    break;
                }
            default:
                {
                    return;
                }
        }
        PlayerPrefs.SetInt(achievementStr, unlockState);

        Debug.Log("********** Unlocked " + achievementStr + "(" + unlockState + ") **********");
    }

    /// <summary>
    /// Every state other than 0 is passed to UnlockAchievement again, including ones already at 2,
    /// so each connect resends them and sets them to 2.
    /// </summary>
    void UploadPendingAchievements()
    {
        if (cleverGirlAchievement != 0)
        {
            UnlockAchievement(AchievementType.CLEVERGIRL);
        }

        if (magicWordAchievement != 0)
        {
            UnlockAchievement(AchievementType.MAGICWORD);
        }

        if (gottaGoAchievement != 0)
        {
            UnlockAchievement(AchievementType.GOTTAGO);
        }

        if (jurassicSurvivorAchievement != 0)
        {
            UnlockAchievement(AchievementType.SURVIVOR);
        }

        if (jurassicHeroAchievement != 0)
        {
            UnlockAchievement(AchievementType.HERO);
        }
    }

    public void ClearChallengeStates()
    {
    }

    public void RecordKill()
    {
        GameData.IncrementKills();
    }
}
