/*
 * Routes save-data loading and player progress reporting to the platform back end chosen at
 * startup. InitByType stores the platform type in a static field, reloads the save from file, and
 * seeds general achievement info from it. It then initialises achievements locally (NULL) or
 * starts the Rail or Steam manager. Every later stat, achievement and exit call switches on the
 * stored type and forwards to the matching manager; for NULL or any other type it does nothing.
 * The save lives in a static cache filled from T_ConfigMgr and read by getDataInfo and
 * LoadLevelBySaveData.
 */
using UnityEngine;

public class T_PlatformSDKMgr : Singleton<T_PlatformSDKMgr>
{
    /// <summary>
    /// Cached save data. It stays null until updateSaveDataFromFile runs, and also stays null if
    /// the config manager returns null.
    /// </summary>
    static DataInfo m_SaveData = null;

    /// <summary>
    /// Stays E_PLATFORM_NULL until InitByType runs, so forwarding calls made before that are
    /// no-ops.
    /// </summary>
    static ePlatformSDKType m_curPlatformSDKType = ePlatformSDKType.E_PLATFORM_NULL;

    public static void InitByType(ePlatformSDKType type)
    {
        m_curPlatformSDKType = type;

        // The save must be loaded first, because the achievement manager reads it through the ref
        // argument below.
        updateSaveDataFromFile();

        Singleton<T_AchievementMgr>.Instance.initGeneralInfoBySave(ref m_SaveData);

        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_NULL:
                {
                    // With no platform back end, achievements are built from the local save rather
                    // than fetched from a platform.
                    Singleton<T_AchievementMgr>.Instance.initAchievement(ref m_SaveData);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.Init();
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.Init();
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// Loads the save lazily on first access. If the file yields null, every call retries the load
    /// and still returns null.
    /// </summary>
    public static DataInfo getDataInfo()
    {
        if (m_SaveData == null)
            updateSaveDataFromFile();
        return m_SaveData;
    }

    public static void updateSaveDataFromFile()
    {
        m_SaveData = Singleton<T_ConfigMgr>.Instance.GetSaveDataByFile();
    }

    /// <summary>
    /// Returns true and writes the level to resume into levelID when a save is cached. Otherwise it
    /// returns false and leaves levelID untouched. It never loads the save itself, so InitByType or
    /// getDataInfo must run first.
    /// </summary>
    public static bool LoadLevelBySaveData(ref int levelID)
    {
        //提示玩家读取存档
        if (m_SaveData != null)
        {
            // Wraps to the first level only when the furthest level reached is the last level and
            // the player is on it. Example: last ID 10, max 10, current 10 gives the first level
            // ID. Max 10, current 7 resumes level 7.
            if (m_SaveData.m_iMaxLevelID == Singleton<T_ConfigMgr>.Instance.GetLastLevelID() && m_SaveData.m_iMaxLevelID == m_SaveData.m_iCurLevelID)
            {
                levelID = Singleton<T_ConfigMgr>.Instance.GetFirstLevelID();
            }
            else
            {
                levelID = m_SaveData.m_iCurLevelID;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Forwards a finished level's number, death count and duration. The Rail manager compares
    /// these against its per-level records.
    /// </summary>
    public static void UpdatePlayerStats(int curLevel, int curDeathCnt, int timeLasting)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdatePlayerStats(curLevel, curDeathCnt, timeLasting);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdatePlayerStats(curLevel, curDeathCnt, timeLasting);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// This method and the next four forward running counts as they are; they carry no level
    /// number.
    /// </summary>
    public static void UpdateFallCnt(int cnt)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdateFallCnt(cnt);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdateFallCnt(cnt);
                    break;
                }
            default:
                break;
        }
    }

    public static void UpdateTrapCnt(int cnt)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdateTrapCnt(cnt);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdateTrapCnt(cnt);
                    break;
                }
            default:
                break;
        }
    }

    public static void UpdateMonsterCnt(int cnt)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdateMonsterCnt(cnt);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdateMonsterCnt(cnt);
                    break;
                }
            default:
                break;
        }
    }

    public static void UpdateTriggerBedCnt(int cnt)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdateTriggerBedCnt(cnt);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdateTriggerBedCnt(cnt);
                    break;
                }
            default:
                break;
        }
    }

    public static void UpdateDeathCnt(int cnt)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.UpdateDeathCnt(cnt);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.UpdateDeathCnt(cnt);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Lets the platform manager push pending achievements and stats before the game quits.
    /// </summary>
    public static void OnExitGame()
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.OnExitGame();
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.OnExitGame();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Progress is forwarded only for Rail or Steam. In NULL mode it is dropped, because
    /// achievements are then built from the local save.
    /// </summary>
    public static void AsyncTriggerAchievementProgress(int id, uint curValue, uint maxValue)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.AsyncTriggerAchievementProgress(id, curValue, maxValue);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.AsyncTriggerAchievementProgress(id, curValue, maxValue);
                    break;
                }
            default:
                break;
        }
    }


    /// <summary>
    /// Unlocking is left to the platform manager, which decides whether the achievement is already
    /// unlocked.
    /// </summary>
    public static void MakeAchievementByID(int id)
    {
        switch (m_curPlatformSDKType)
        {
            case ePlatformSDKType.E_PLATFORM_RAIL:
                {
                    Singleton<T_RailMgr>.Instance.MakeAchievementByID(id);
                    break;
                }
            case ePlatformSDKType.E_PLATFORM_STEAM:
                {
                    Singleton<T_SteamMgr>.Instance.MakeAchievementByID(id);
                    break;
                }
            default:
                break;
        }
    }
}
