/*
 * Connects the game to the RailSDK. Init starts the native layer, registers a callback for system
 * state, achievement and stats events, creates player, achievement, stats and storage wrappers,
 * and sends async requests for achievements and stats. Update pumps RailFireEvents each frame so
 * replies reach RailCallBackImpl. That callback sets the two received flags that gate every
 * achievement and stats call. The first successful achievement reply copies each platform
 * achievement's state into T_AchievementMgr. Changes are pushed by AsyncStoreAchievement and
 * AsyncStoreStats, and OnDestroy releases everything and finalises the SDK.
 */
using System;
using UnityEngine;
using RailSDK;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;


public class T_RailMgr : Singleton<T_RailMgr>
{
    /// <summary>
    /// The delegate is held in a static field so it stays reachable while the wrapper may invoke
    /// it. OnDestroy clears both.
    /// </summary>
    static RailEventWrapperForUnity rail_event_wrapper = null;
    static RailEventCallBack call_back_fun = null;

    static IRailPlayerForUnity rail_player = null;
    static IRailPlayerAchievementForUnity rail_player_achievement = null;
    static IRailStorageHelperForUnity rail_storage_help = null;
    static IRailStatsForUnity rail_player_stats = null;

    /// <summary>
    /// Set in Init and used to create the achievement and stats objects for this player.
    /// </summary>
    static UInt64 rail_player_id = 0;
    /// <summary>
    /// Empty when GetPlayerName fails. It is passed to every async request and store call.
    /// </summary>
    static String rail_player_name;

    /// <summary>
    /// Makes GetAllAchievementNames run only on the first successful achievement reply after Init,
    /// which resets it to false.
    /// </summary>
    bool m_bAlreadyInit = false;

    /// <summary>
    /// Set only by a successful achievement-received event. Every achievement method returns early
    /// while it is false.
    /// </summary>
    bool m_bAchievementReceived = false;

    /// <summary>
    /// The stats counterpart of the achievement flag. Stat getters, setters and stores return early
    /// or report false while it is false.
    /// </summary>
    bool m_bStatsReceived = false;

    public void Init()
    {
        // If native initialisation fails, the game exits instead of running without the platform.
        if (RailNativeEntryPoints.Initial())
        {
            m_bAchievementReceived = false;

            // Events are registered before the requests below are sent. Their replies, delivered
            // later through RailFireEvents in Update, then reach RailCallBackImpl.
            call_back_fun = new RailEventCallBack(RailCallBackImpl);
            rail_event_wrapper = new RailEventWrapperForUnity(call_back_fun);
            //注册事件监听
            rail_event_wrapper.RailRegisterEvent(ERailEventID.kRailEventSystemStateChanged);
            rail_event_wrapper.RailRegisterEvent(ERailEventID.kRailEventAchievementPlayerAchievementReceived);
            rail_event_wrapper.RailRegisterEvent(ERailEventID.kRailEventAchievementPlayerAchievementStored);
            rail_event_wrapper.RailRegisterEvent(ERailEventID.kRailEventStatsPlayerStatsReceived);
            rail_event_wrapper.RailRegisterEvent(ERailEventID.kRailEventStatsPlayerStatsStored);

            rail_player = new RailPlayerForUnity(RailNativeEntryPoints.GetRailPlayer());
            rail_player_id = rail_player.GetRailID();

            // Both the achievement and stats objects are bound to the player ID read just above.
            rail_player_achievement = new RailPlayerAchievementForUnity(RailNativeEntryPoints.CreatePlayerAchievement(rail_player_id));

            rail_player_stats = new RailStatForUnity(RailNativeEntryPoints.CreatePlayerStats(rail_player_id));

            StringBuilder playerName = new StringBuilder();
            ERailResult name_result = rail_player.GetPlayerName(playerName);
            if (name_result == ERailResult.kSuccess)
            {
                rail_player_name = playerName.ToString();
                Debug.logger.Log("GetPlayerName success, name = " + playerName);
            }
            else
            {
                rail_player_name = string.Empty;
            }


            // Success here only means the request was sent. The data is usable once the received
            // event sets m_bAchievementReceived.
            ERailResult achievement_request_result = rail_player_achievement.AsyncRequestAchievement(rail_player_name);
            if (achievement_request_result == ERailResult.kSuccess)
            {
                Debug.logger.Log("AsyncRequestAchievement success");
            }

            ERailResult stats_request_result = rail_player_stats.AsyncRequestStats(rail_player_name);
            if (stats_request_result == ERailResult.kSuccess)
            {
                Debug.logger.Log("AsyncRequestStats success");
            }

            // Only RemoveSaveFile uses this storage helper.
            rail_storage_help = new RailStorageHelperForUnity(RailNativeEntryPoints.GetRailStorageHelper());
            m_bAlreadyInit = false;
        }
        else
        {
            Singleton<T_GameMgr>.Instance.ExitGame();
        }
    }

    /// <summary>
    /// Runs for registered events while RailFireEvents executes. param points to an event struct,
    /// copied with Marshal.PtrToStructure into the managed type that matches id. A zero pointer is
    /// logged and ignored, and unlisted ids fall through.
    /// </summary>
    public void RailCallBackImpl(ERailEventID id, IntPtr param)
    {
        if (param == IntPtr.Zero)
        {
            Debug.logger.Log("RailCallBack:" + id.ToString() + ", param is null");
            return;
        }
        switch (id)
        {
            case ERailEventID.kRailEventSystemStateChanged:
                {
                    RailSystemStateChanged stateChange = (RailSystemStateChanged)Marshal.PtrToStructure(param, typeof(RailSystemStateChanged));
                    // The game closes if the platform goes offline or exits.
                    if (stateChange.state == ERailSystemState.kSystemStatePlatformOffline || stateChange.state == ERailSystemState.kSystemStatePlatformExit)
                    {
                        Singleton<T_GameMgr>.Instance.ExitGame();
                    }
                    break;
                }
            case ERailEventID.kRailEventAchievementPlayerAchievementReceived:
                {
                    RailPlayerAchievementReceived player_ach = (RailPlayerAchievementReceived)Marshal.PtrToStructure(param, typeof(RailPlayerAchievementReceived));

                    if (player_ach.base_event.uResult == ERailResult.kSuccess)
                    {
                        // The flag is set before GetAllAchievementNames runs, because that method
                        // returns at once while the flag is false.
                        m_bAchievementReceived = true;
                        if(!m_bAlreadyInit)
                        {
                            m_bAlreadyInit = true;
                            GetAllAchievementNames();
                        }
                        Debug.logger.Log("RailPlayerAchievementReceived success");
                    }
                    else
                    {
                        Debug.logger.Log("RailPlayerAchievementReceived error code:" + player_ach.base_event.uResult);
                    }
                    break;
                }
            case ERailEventID.kRailEventAchievementPlayerAchievementStored:
                {
                    PlayerAchievementStored player_ach = (PlayerAchievementStored)Marshal.PtrToStructure(param, typeof(PlayerAchievementStored));

                    if (player_ach.base_event.uResult == ERailResult.kSuccess)
                    {
                        Debug.logger.Log("PlayerAchievementStored success");
                    }
                    else
                    {
                        Debug.logger.Log("PlayerAchievementStored error code:" + player_ach.base_event.uResult);
                    }
                    break;
                }
            case ERailEventID.kRailEventStatsPlayerStatsReceived:
                {
                    RailPlayerStatsReceived player_stats = (RailPlayerStatsReceived)Marshal.PtrToStructure(param, typeof(RailPlayerStatsReceived));

                    if (player_stats.base_event.uResult == ERailResult.kSuccess)
                    {
                        // No data is read here; the flag only unlocks the stats getters, setters
                        // and stores.
                        m_bStatsReceived = true;
                        Debug.logger.Log("kRailEventStatsPlayerStatsReceived success");
                    }
                    else
                    {
                        Debug.logger.Log("kRailEventStatsPlayerStatsReceived error code:" + player_stats.base_event.uResult);
                    }
                    break;
                }
            case ERailEventID.kRailEventStatsPlayerStatsStored:
                {
                    RailPlayerStatsStored stats_stored = (RailPlayerStatsStored)Marshal.PtrToStructure(param, typeof(RailPlayerStatsStored));

                    if (stats_stored.base_event.uResult == ERailResult.kSuccess)
                    {
                        Debug.logger.Log("kRailEventStatsPlayerStatsStored success");
                    }
                    else
                    {
                        Debug.logger.Log("kRailEventStatsPlayerStatsStored error code:" + stats_stored.base_event.uResult);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Static method that depends on rail_storage_help, so Init must have succeeded before it is
    /// called.
    /// </summary>
    public static void RemoveSaveFile()
    {
        ERailResult str_result = rail_storage_help.RemoveFile("Data/Save");
        if (str_result == ERailResult.kSuccess)
        {
            Debug.logger.Log("clear save success");
        }
    }

    public static void RemoveAllAchievements()
    {
        ERailResult ach_result = rail_player_achievement.ResetAllAchievements();
        if (ach_result == ERailResult.kSuccess)
        {
            Debug.logger.Log("RemoveAllAchievements success");
        }
    }

    /// <summary>
    /// Reads the achievement count and collects each non-empty name by index. For each name it
    /// fetches the info JSON, parses its state, and hands it to T_AchievementMgr. A name whose
    /// count, name or info lookup fails is skipped.
    /// </summary>
    public void GetAllAchievementNames()
    {
        if (!m_bAchievementReceived)
            return;
        UInt32 count = 0;
        ERailResult count_result = rail_player_achievement.GetAllAchievementsCount(ref count);
        if (count_result == ERailResult.kSuccess)
        {
            ArrayList all_names = new ArrayList();

            for (uint i = 0; i < count; ++i)
            {
                // Each index gets a fresh 128-character buffer for its name.
                StringBuilder ach_name = new StringBuilder(128);
                ERailResult name_result = rail_player_achievement.GetAchievementNameByIndex(i, ach_name);
                if (name_result == ERailResult.kSuccess && ach_name.ToString() != string.Empty)
                {
                    all_names.Add(ach_name.ToString());
                }
            }

            // Shared across names, but it is overwritten before every parse. A failed lookup skips
            // the name, so text from an earlier achievement is never parsed for another.
            string content = string.Empty;
            foreach (string item in all_names)
            {
                // Reset for each name, so an empty or unparsable info string hands zeros and false
                // to T_AchievementMgr.
                uint achieved_count = 0;
                uint total_count = 0;

                bool isAchieved = false;
                bool isInProgress = false;

                if (GetAchievementInfo(item, ref content))
                {
                    GetAchievementStateByString(content, ref isAchieved, ref isInProgress, ref achieved_count, ref total_count);

                    Singleton<T_AchievementMgr>.Instance.initAchievementByPlatform(item, isAchieved, isInProgress, (int)achieved_count, (int)total_count);
                }
            }
        }
        else
        {
            Debug.logger.Log("GetAllAchievementsCount failed");
        }
    }

    /// <summary>
    /// Parses the JSON into RailAchievementInfo. Null or empty content, or a null parse result,
    /// leaves every ref output as passed in. isAchieved becomes true only when achieved equals 1.
    /// curValue and maxValue come from cur_value and unlock_value.
    /// </summary>
    public static void GetAchievementStateByString(string content, ref bool isAchieved, ref bool isInProgress, ref uint curValue, ref uint maxValue)
    {
        if (content != null && content != string.Empty)
        {
            RailAchievementInfo info = JsonUtility.FromJson<RailAchievementInfo>(content);
            if (info != null)
            {
                isAchieved = info.achieved == 1;
                isInProgress = info.is_process;
                curValue = info.cur_value;
                maxValue = info.unlock_value;
            }
        }
    }

    public bool GetAchievementInfo(string name, ref string content)
    {
        // Allows up to 1024 characters for the info JSON.
        StringBuilder info = new StringBuilder(1024);

        ERailResult info_result = rail_player_achievement.GetAchievementInfo(name, info);

        if (info_result == ERailResult.kSuccess)
        {
            content = info.ToString();
            return true;
        }
        else
        {
            Debug.logger.Log("GetAchievementInfo failed, name = " + name);
            return false;
        }
    }

    /// <summary>
    /// Looks up the configured name by id and asks the platform whether it is unlocked.
    /// MakeAchievement is called only when it is not yet unlocked. Both stores run whenever the
    /// query succeeded, even if the achievement was already unlocked or MakeAchievement failed. An
    /// unknown id or failed query changes nothing.
    /// </summary>
    public void MakeAchievementByID(int id)
    {
        if (!m_bAchievementReceived)
            return;
        AchievementInfo info = new AchievementInfo();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementByID(id, out info))
        {
            bool isAchieved = false;
            if (CheckAchievementHasAchievedByID(id, ref isAchieved))
            {
                if (!isAchieved)
                {
                    ERailResult result = rail_player_achievement.MakeAchievement(info.Name);
                    if (result == ERailResult.kSuccess)
                    {
                        //更新成就
                        Debug.logger.Log("MakeAchievementByID success id = " + id.ToString());
                    }
                }
                AsyncStoreAchievement();
                AsyncStoreStats();
            }
        }
    }

    /// <summary>
    /// Returns true only when id maps to a non-empty configured name and HasAchieved succeeds.
    /// isAchieved then holds the platform's answer; otherwise it keeps its passed-in value.
    /// </summary>
    public bool CheckAchievementHasAchievedByID(int id, ref bool isAchieved)
    {
        AchievementInfo info = new AchievementInfo();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementByID(id, out info) && info.Name != null && info.Name != string.Empty)
        {
            ERailResult result = rail_player_achievement.HasAchieved(info.Name, ref isAchieved);
            if (result == ERailResult.kSuccess)
            {
                Debug.logger.Log("CheckAchievementHasAchievedByID success id = " + id + " isAchieved" + isAchieved);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reports curValue out of maxValue for the configured name. Nothing is stored here; a later
    /// AsyncStoreAchievement pushes it.
    /// </summary>
    public void AsyncTriggerAchievementProgress(int id, uint curValue, uint maxValue)
    {
        if (!m_bAchievementReceived)
            return;
        AchievementInfo info = new AchievementInfo();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementByID(id, out info) && info.Name != null && info.Name != string.Empty)
        {
            ERailResult result = rail_player_achievement.AsyncTriggerAchievementProgress(info.Name, curValue, maxValue, rail_player_name);
            if (result == ERailResult.kSuccess)
            {
                //更新成就
                Debug.logger.Log("AsyncTriggerAchievementProgress success id = " + id + " curValue = " + curValue + " maxValue = " + maxValue);
            }
        }
    }

    public void AsyncStoreAchievement()
    {
        if (!m_bAchievementReceived)
            return;

        ERailResult result = rail_player_achievement.AsyncStoreAchievement(rail_player_name);

        if (result == ERailResult.kSuccess)
        {
            Debug.logger.Log("AsyncStoreAchievement success");
        }
    }

    /// <summary>
    /// Delivers queued SDK events each frame. Without this, no callback fires and both received
    /// flags stay false.
    /// </summary>
    void Update()
    {
        RailNativeEntryPoints.RailFireEvents();
    }

    /// <summary>
    /// Each store checks its own flag, so either one is skipped if its data never arrived.
    /// </summary>
    public void OnExitGame()
    {
        AsyncStoreAchievement();
        AsyncStoreStats();
    }

    public void AsyncStoreStats()
    {
        if (!m_bStatsReceived)
            return;

        ERailResult result = rail_player_stats.AsyncStoreStats(rail_player_name);
        if (result == ERailResult.kSuccess)
        {
            Debug.logger.Log("AsyncStoreStats success");
        }
    }

    /// <summary>
    /// Returns false without touching value while stats are not yet received or the lookup fails.
    /// </summary>
    public bool GetPlayerStatsValue(string name, ref int value)
    {
        if (!m_bStatsReceived)
            return false;

        ERailResult result = rail_player_stats.GetStatValue(name, ref value);
        if (result == ERailResult.kSuccess)
        {
            return true;
        }

        return false;
    }

    public bool SetPlayerStatsValue(string name, int value)
    {
        if (!m_bStatsReceived)
            return false;

        ERailResult result = rail_player_stats.SetStatValue(name, value);
        if (result == ERailResult.kSuccess)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This setter and the four below do not store. The value is pushed by the next
    /// AsyncStoreStats, called from UpdatePlayerStats, MakeAchievementByID or OnExitGame.
    /// </summary>
    public void UpdateFallCnt(int cnt)
    {
        if (!m_bStatsReceived)
            return;
        rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_FALL, cnt);
    }

    public void UpdateTrapCnt(int cnt)
    {
        if (!m_bStatsReceived)
            return;
        rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_TRAP, cnt);
    }

    public void UpdateMonsterCnt(int cnt)
    {
        if (!m_bStatsReceived)
            return;
        rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_MONSTER, cnt);
    }

    public void UpdateDeathCnt(int cnt)
    {
        if (!m_bStatsReceived)
            return;
        rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_ALL, cnt);
    }

    public void UpdateTriggerBedCnt(int cnt)
    {
        if (!m_bStatsReceived)
            return;
        rail_player_stats.SetStatValue(T_AchievementMgr.STATS_TRIGGER_BED_CNT, cnt);
    }

    /// <summary>
    /// Stat names are the prefix constant with the level number appended, so level 3 uses prefix +
    /// 3. A stat whose Get fails is left unchanged. One store at the end pushes every change.
    /// </summary>
    public void UpdatePlayerStats(int curLevel, int curDeathCnt, int timeLasting)
    {
        if (!m_bStatsReceived)
            return;
        int maxLevel = 0;
        ERailResult max_result = rail_player_stats.GetStatValue(T_AchievementMgr.STATS_MAX_LEVEL, ref maxLevel);
        if (max_result == ERailResult.kSuccess)
        {
            // The stored maximum level is raised only when the config manager reports it as behind
            // curLevel.
            if (Singleton<T_ConfigMgr>.Instance.IsBehindLevel(maxLevel, curLevel))
            {
                rail_player_stats.SetStatValue(T_AchievementMgr.STATS_MAX_LEVEL, curLevel);
            }
        }

        int minDeathCnt = 0;
        int maxDeathCnt = 0;
        ERailResult minDeath_result = rail_player_stats.GetStatValue(T_AchievementMgr.STATS_DEATH_CNT_MIN + curLevel, ref minDeathCnt);
        if (minDeath_result == ERailResult.kSuccess)
        {
            // -1 marks a level with no record, so the first result is always written. Example:
            // stored -1 with 5 deaths writes 5; a later 3 writes 3; a later 7 leaves 3.
            if (curDeathCnt < minDeathCnt || minDeathCnt == -1)
            {
                rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_MIN + curLevel, curDeathCnt);
            }
        }

        ERailResult maxDeath_result = rail_player_stats.GetStatValue(T_AchievementMgr.STATS_DEATH_CNT_MAX + curLevel, ref maxDeathCnt);
        if (maxDeath_result == ERailResult.kSuccess)
        {
            // Keeps the largest count. Example: stored 5 with current 7 writes 7; stored -1 takes
            // any count.
            if (curDeathCnt > maxDeathCnt || maxDeathCnt == -1)
            {
                rail_player_stats.SetStatValue(T_AchievementMgr.STATS_DEATH_CNT_MAX + curLevel, curDeathCnt);
            }
        }

        int minTimeCnt = 0;
        int maxTimeCnt = 0;
        // Clearance time follows the same -1 rule as deaths, keeping the shortest and longest
        // durations per level.
        ERailResult minTime_result = rail_player_stats.GetStatValue(T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + curLevel, ref minTimeCnt);
        if (minTime_result == ERailResult.kSuccess)
        {
            if (timeLasting < minTimeCnt || minTimeCnt == -1)
            {
                rail_player_stats.SetStatValue(T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + curLevel, timeLasting);
            }
        }

        ERailResult maxTime_result = rail_player_stats.GetStatValue(T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + curLevel, ref maxTimeCnt);
        if (maxTime_result == ERailResult.kSuccess)
        {
            if (timeLasting > maxTimeCnt || maxTimeCnt == -1)
            {
                rail_player_stats.SetStatValue(T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + curLevel, timeLasting);
            }
        }

        AsyncStoreStats();
    }

    /// <summary>
    /// Calls the base first, then unregisters events before destroying the wrapper. Every wrapper
    /// is released before RailFinalize, so none outlives the native layer.
    /// </summary>
    public override void OnDestroy()
    {
        //在销毁的时候析构掉这些对象
        base.OnDestroy();
        if (rail_event_wrapper != null)
        {
            //取消事件的注册
            rail_event_wrapper.RailUnregisterEvent(ERailEventID.kRailEventSystemStateChanged);
            rail_event_wrapper.RailUnregisterEvent(ERailEventID.kRailEventAchievementPlayerAchievementReceived);
            rail_event_wrapper.RailUnregisterEvent(ERailEventID.kRailEventAchievementPlayerAchievementStored);
            rail_event_wrapper.RailUnregisterEvent(ERailEventID.kRailEventStatsPlayerStatsReceived);
            rail_event_wrapper.RailUnregisterEvent(ERailEventID.kRailEventStatsPlayerStatsStored);

            rail_event_wrapper.OnDestroy();
            rail_event_wrapper = null;
        }
        if (rail_player_achievement != null)
        {
            rail_player_achievement.OnDestroy();
            rail_player_achievement = null;
        }
        if (rail_player_stats != null)
        {
            rail_player_stats.OnDestroy();
            rail_player_stats = null;
        }

        if (rail_player != null)
            rail_player.OnDestroy();

        call_back_fun = null;
        rail_player = null;
        // Finalize runs even when Init failed, since it sits outside the null checks.
        RailNativeEntryPoints.RailFinalize();
    }
}
