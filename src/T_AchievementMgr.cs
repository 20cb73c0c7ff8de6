/*
 * Tracks player deaths, object triggers, cleared mist levels and per-level best and worst runs,
 * and turns them into unlocked achievements. Gameplay calls the on... methods, which bump counters
 * and then scan achievement config from T_ConfigMgr for met thresholds. Each hit goes through
 * GetAchievementByID, which records the ID, saves, reports to T_PlatformSDKMgr and may queue a
 * movie. Three handlers are bound to T_EventMgr in Start and unbound in OnDestroy. State
 * round-trips through DataInfo: initAchievement and initGeneralInfoBySave load it, and the
 * update... methods write it back, with ID lists as comma-separated strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class T_AchievementMgr : Singleton< T_AchievementMgr >
{
    /// <summary>
    /// IDs of unlocked achievements. Entries can be strings (split from the save in
    /// initAchievement) or ints (added by GetAchievementByID and initAchievementByPlatform), so
    /// lookups compare through ToString and int.Parse rather than Contains.
    /// </summary>
    private ArrayList	        m_UnlockedAchievement = new ArrayList();
    /// <summary>
    /// FIFO queue of achievement IDs waiting for their movie; index 0 is the one playing or about
    /// to play, and it is only removed in onAchievementMovieEnd.
    /// </summary>
    private ArrayList           m_AchievementPlayList = new ArrayList();
    /// <summary>
    /// Like m_UnlockedAchievement, this mixes strings loaded from the save with ints added by
    /// addMistClearedLevelID.
    /// </summary>
    private ArrayList           m_MistLevel = new ArrayList();  //存储已通关的被Mist遮挡的关卡

    /// <summary>
    /// Deaths since the last resetCurLevelDeathCnt; raised in onDeathByType and read by
    /// UpdatePlayerStats when a level's records are updated.
    /// </summary>
    private int m_iCurLevelDeathCnt;
    /// <summary>
    /// Total deaths of all causes; loaded from the save, raised once per onDeathByType call
    /// whatever the type, and compared with thresholds in checkLessDeath.
    /// </summary>
    private int m_iDeathCnt;
    /// <summary>
    /// Per-cause and per-trigger counters (this one and the ones below): each is restored from the
    /// save or the platform, increased in onDeathByType or onTriggerByType, and compared with the
    /// configured Value of matching achievements.
    /// </summary>
    private int m_iDeathByFallCnt;
    private int m_iDeathByTrapCnt;
    private int m_iDeathByMonsterCnt;
    private int m_iTriggerBedCnt;
    private int m_iTriggerBookCnt;
    private int m_iTriggerMirrorCnt;
    private int m_iTriggerBearCnt;
    
    /// <summary>
    /// The four maps here are keyed by level ID, updated in UpdatePlayerStats, loaded in
    /// initAchievement and flattened into arrays by updateDeathInfo and updateTimeLasting.
    /// </summary>
    private Dictionary<int, int>   m_mapDeathInfosMax = new Dictionary<int, int>();     //各关卡的最大死亡次数
    private Dictionary<int, int>   m_mapDeathInfosMin = new Dictionary<int, int>();     //各关卡的最小死亡次数
    private Dictionary<int, int>   m_mapTimeLastingMax = new Dictionary<int, int>();    //各关卡的最大通关时间(秒)
    private Dictionary<int, int>   m_mapTimeLastingMin = new Dictionary<int, int>();    //各关卡的最小通关时间(秒)


    public static string STATS_DEATH_CNT_FALL = "death_cnt_fall";
    public static string STATS_DEATH_CNT_TRAP = "death_cnt_trap";
    public static string STATS_DEATH_CNT_MONSTER = "death_cnt_monster";
    public static string STATS_DEATH_CNT_ALL = "death_cnt_all";
    public static string STATS_TRIGGER_BED_CNT = "trigger_bed_cnt";
    public static string STATS_MAX_LEVEL = "max_level";
    public static string STATS_DEATH_CNT_MIN = "death_cnt_min_";
    public static string STATS_DEATH_CNT_MAX = "death_cnt_max_";
    public static string STATS_CLEARANCE_TIME_MIN = "clearance_time_min_";
    public static string STATS_CLEARANCE_TIME_MAX = "clearance_time_max_";

	// Use this for initialization
	void Start () 
    {
        // The handlers are given as strings naming the public methods further down; OnDestroy
        // removes the same three events.
        T_EventMgr.Instance.addEventListener(TriggerEvent.EVENT_ACHIEVEMENT_MOVIE_END
            , this.gameObject, "onAchievementMovieEnd");
        T_EventMgr.Instance.addEventListener(TriggerEvent.EVENT_NPC_TALK_END
            , this.gameObject, "onNPCTalkEnd");
        T_EventMgr.Instance.addEventListener(TriggerEvent.EVENT_LEVEL_MASK_CLEARANCE
            , this.gameObject, "onLevelMaskClearance");
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public int getDeathCnt()
    {
        return m_iDeathCnt;
    }


    /// <summary>
    /// Restores only the cleared mist levels and the total death count from the save, then hands
    /// the same DataInfo to T_ItemMgr.initBag. A null info does nothing, not even the bag; a null
    /// mist string leaves the current list untouched.
    /// </summary>
    public void initGeneralInfoBySave( ref DataInfo info)
    {
        if (info != null)
        {
            if (info.m_strClearedMistLevels != null)
            {
                m_MistLevel.Clear();
                // Splitting an empty string or one with a trailing comma yields empty pieces,
                // which are skipped; entries stay strings, e.g. "4,9" stores "4" and "9".
                string[] a_levels = info.m_strClearedMistLevels.Split(',');
                int length = a_levels.Length;
                for (int i = 0; i < length; i++)
                {
                    if (a_levels[i] != string.Empty)
                    {
                        m_MistLevel.Add(a_levels[i]);
                    }
                }
            }

            // initAchievement also loads this total, so whichever of the two runs later decides
            // the value.
            m_iDeathCnt = info.m_iDeathCnt;
            Singleton<T_ItemMgr>.Instance.initBag(ref info);
        }
    }

    /// <summary>
    /// Adds the level only if no entry parses to it, so the return value tells onLevelMaskClearance
    /// whether this clear is new. Example: with {"4", 9}, adding 9 returns false, while adding 12
    /// returns true and stores the int 12.
    /// </summary>
    public bool addMistClearedLevelID(int level)
    {
        int len = m_MistLevel.Count;
        for (int i = 0; i < len; i++)
        {
            if (int.Parse(m_MistLevel[i].ToString()) == level)
            {
                return false;
            }
        }
        m_MistLevel.Add(level);        
        return true;
    }

    /// <summary>
    /// Linear search that runs int.Parse on each entry's text, so string and int entries compare
    /// alike; a non-numeric entry would make int.Parse throw.
    /// </summary>
    public bool isInMistClearedList(int level)
    {
        int len = m_MistLevel.Count;
        for (int i = 0; i < len; i++)
        {
            if (int.Parse(m_MistLevel[i].ToString()) == level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when every level named by T_ConfigMgr.GetMistList is in the cleared list; an empty
    /// config list gives true. Example: config "3","5" with cleared {3} returns false when it
    /// reaches "5".
    /// </summary>
    public bool canGetAllMistAchievement()
    {
        string[] mistLevels = Singleton<T_ConfigMgr>.Instance.GetMistList();
        for (int i = 0; i < mistLevels.Length; i++)
        {
            if(!isInMistClearedList(int.Parse(mistLevels[i])))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The only reset of m_iCurLevelDeathCnt in this class; per-level figures written by
    /// UpdatePlayerStats count deaths since the last call here.
    /// </summary>
    public void resetCurLevelDeathCnt()
    {
        m_iCurLevelDeathCnt = 0;
    }

    /// <summary>
    /// Seeds state from an achievement reported by the platform: looks the config entry up by name,
    /// records its ID if already achieved, and for death and trigger types copies curValue into the
    /// counter chosen by SubType. Unknown names are ignored. When several achievements share a
    /// subtype, each call overwrites that counter, so the last one seen wins.
    /// </summary>
    public void initAchievementByPlatform(string name, bool isAchieved, 
        bool isInProgress, int curValue, int maxValue)
    {
        AchievementInfo info = new AchievementInfo();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementByName(name, ref info))
        {
            if (isAchieved)
            {
                // Stored as an int here, unlike the string IDs split from the save.
                m_UnlockedAchievement.Add(info.ID);
            }

            if (info.Type == (int)eAchievementType.E_ACHIEVEMENT_DEATH)
            {
                initDeathCntByType((eDeathType)info.SubType, curValue);
            }
            else if (info.Type == (int)eAchievementType.E_ACHIEVEMENT_TRIGGER)
            {
                initTriggerCntByType((eAchievementTriggerType)info.SubType, curValue);
            }
        }
    }

    /// <summary>
    /// Overwrites one per-cause counter; any other type, such as E_DEATH_LESS, leaves every counter
    /// unchanged.
    /// </summary>
    public void initDeathCntByType(eDeathType type, int count)
    {
        switch (type)
        {
            case eDeathType.E_DEATH_FALL_DOWN:
                {
                    m_iDeathByFallCnt = count;
                }
                break;
            case eDeathType.E_DEATH_TRAP:
                {
                    m_iDeathByTrapCnt = count;
                }
                break;
            case eDeathType.E_DEATH_MONSTER:
                {
                    m_iDeathByMonsterCnt = count;
                }
                break;
        }
    }

    /// <summary>
    /// Same pattern for the trigger counters; unlisted types are ignored.
    /// </summary>
    public void initTriggerCntByType(eAchievementTriggerType type, int count)
    {
        switch (type)
        {
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR:
                {
                    m_iTriggerBearCnt = count;                    
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED:
                {
                    m_iTriggerBedCnt = count;                    
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK:
                {
                    m_iTriggerBookCnt = count;                    
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR:
                {
                    m_iTriggerMirrorCnt = count;                    
                }
                break;
        }
    }

    /// <summary>
    /// Writes every counter plus both ID lists into info for saving. IDs are joined by commas with
    /// no trailing separator, e.g. [3, "7", 12] becomes "3,7,12"; an empty list gives "", which
    /// initAchievement reads back as an empty list because empty pieces are skipped. Per-level
    /// records are written separately by updateDeathInfo and updateTimeLasting.
    /// </summary>
    public void updateAchievementData(ref DataInfo info)
    {
        if (info != null)
        {
            info.m_iDeathByFallCnt = m_iDeathByFallCnt;
            info.m_iDeathByMonsterCnt = m_iDeathByMonsterCnt;
            info.m_iDeathByTrapCnt = m_iDeathByTrapCnt;
            info.m_iDeathCnt = m_iDeathCnt;
            info.m_iTriggerBedCnt = m_iTriggerBedCnt;
            info.m_iTriggerBookCnt = m_iTriggerBookCnt;
            info.m_iTriggerMirrorCnt = m_iTriggerMirrorCnt;
            info.m_iTriggerBearCnt = m_iTriggerBearCnt;

            string achievements = string.Empty;
            for (int i = 0; i < m_UnlockedAchievement.Count; i++)
            {
                // Concatenation calls ToString on each entry, so string and int IDs serialize the
                // same way.
                achievements += m_UnlockedAchievement[i];
                if (i != m_UnlockedAchievement.Count - 1)
                {
                    achievements += ",";
                }
            }
            info.m_strFinishedAchievements = achievements;

            string a_levels = string.Empty;
            int length = m_MistLevel.Count;
            for (int i = 0; i < length; i++)
            {
                a_levels += m_MistLevel[i].ToString();
                if (i != length - 1)
                {
                    a_levels += ",";
                }
            }
            info.m_strClearedMistLevels = a_levels;
        }
    }

    /// <summary>
    /// Flattens the min and max death maps into one LevelDeathInfo array each, in dictionary
    /// enumeration order. An empty map leaves the matching array in info as it was instead of
    /// clearing it.
    /// </summary>
    public void updateDeathInfo( ref DataInfo info )
    {
        int length = m_mapDeathInfosMin.Count;
        if (info != null && length > 0)
        {
            LevelDeathInfo[] infos = new LevelDeathInfo[length];
            int i = 0;
            foreach( KeyValuePair<int, int> item in m_mapDeathInfosMin)
            {
                LevelDeathInfo deathinfo = new LevelDeathInfo();
                deathinfo.LevelID = item.Key;
                deathinfo.Count = item.Value;
                infos[i] = deathinfo;
                i++;
            }
            info.DeathInfosMin = infos;
        }

        length = m_mapDeathInfosMax.Count;
        if (info != null && length > 0)
        {
            LevelDeathInfo[] infos = new LevelDeathInfo[length];
            int i = 0;
            foreach (KeyValuePair<int, int> item in m_mapDeathInfosMax)
            {
                LevelDeathInfo deathinfo = new LevelDeathInfo();
                deathinfo.LevelID = item.Key;
                deathinfo.Count = item.Value;
                infos[i] = deathinfo;
                i++;
            }
            info.DeathInfosMax = infos;
        }

    }

    /// <summary>
    /// Same flattening for the two time maps into LevelTimeLastingInfo arrays, with the same
    /// keep-if-empty rule.
    /// </summary>
    public void updateTimeLasting( ref DataInfo info )
    {
        int length = m_mapTimeLastingMin.Count;
        if (info != null && length > 0)
        {
            LevelTimeLastingInfo[] infos = new LevelTimeLastingInfo[length];
            int i = 0;
            foreach (KeyValuePair<int, int> item in m_mapTimeLastingMin)
            {
                LevelTimeLastingInfo timeLasting = new LevelTimeLastingInfo();
                timeLasting.LevelID = item.Key;
                timeLasting.Times = item.Value;
                infos[i] = timeLasting;
                i++;
            }
            info.TimeLastingInfosMin = infos;
        }

        length = m_mapTimeLastingMax.Count;
        if (info != null && length > 0)
        {
            LevelTimeLastingInfo[] infos = new LevelTimeLastingInfo[length];
            int i = 0;
            foreach (KeyValuePair<int, int> item in m_mapTimeLastingMax)
            {
                LevelTimeLastingInfo timeLasting = new LevelTimeLastingInfo();
                timeLasting.LevelID = item.Key;
                timeLasting.Times = item.Value;
                infos[i] = timeLasting;
                i++;
            }
            info.TimeLastingInfosMax = infos;
        }
    }

    /// <summary>
    /// Loads every counter from the save and replaces the unlocked list and the four per-level
    /// maps. Each map is cleared and refilled only when its saved array is non-null and non-empty,
    /// so an empty saved array keeps what is already in memory. Dictionary.Add throws if a saved
    /// array holds the same LevelID twice.
    /// </summary>
    public void initAchievement(ref DataInfo info)
    {
        if (info != null)
        {
            m_iDeathCnt = info.m_iDeathCnt;
            m_iDeathByFallCnt = info.m_iDeathByFallCnt;
            m_iDeathByMonsterCnt = info.m_iDeathByMonsterCnt;
            m_iDeathByTrapCnt = info.m_iDeathByTrapCnt;

            m_iTriggerBedCnt = info.m_iTriggerBedCnt;
            m_iTriggerBookCnt = info.m_iTriggerBookCnt;
            m_iTriggerMirrorCnt = info.m_iTriggerMirrorCnt;
            m_iTriggerBearCnt = info.m_iTriggerBearCnt;

            if (info.m_strFinishedAchievements != null)
            {
                // A null list is rebuilt before Clear; IsUnlockedAchievement also treats null as
                // nothing unlocked.
                if (m_UnlockedAchievement == null)
                {
                    m_UnlockedAchievement = new ArrayList();
                }

                m_UnlockedAchievement.Clear();

                // IDs are kept as the split strings, not parsed here; IsUnlockedAchievement parses
                // them on every lookup.
                string[] idStrings = info.m_strFinishedAchievements.Split(',');
                int length = idStrings.Length;
                for (int i = 0; i < length; i++)
                {
                    if (idStrings[i] != string.Empty)
                    {
                        m_UnlockedAchievement.Add(idStrings[i]);
                    }
                }
            }

            if (info.DeathInfosMin != null && info.DeathInfosMin.Length > 0)
            {
                m_mapDeathInfosMin.Clear();
                for (int i = 0, length = info.DeathInfosMin.Length; i < length; i++)
                {
                    m_mapDeathInfosMin.Add(info.DeathInfosMin[i].LevelID, info.DeathInfosMin[i].Count);
                }
            }

            if (info.DeathInfosMax != null && info.DeathInfosMax.Length > 0)
            {
                m_mapDeathInfosMax.Clear();
                for (int i = 0, length = info.DeathInfosMax.Length; i < length; i++)
                {
                    m_mapDeathInfosMax.Add(info.DeathInfosMax[i].LevelID, info.DeathInfosMax[i].Count);
                }
            } 

            if (info.TimeLastingInfosMin != null && info.TimeLastingInfosMin.Length > 0)
            {
                m_mapTimeLastingMin.Clear();
                for (int i = 0, length = info.TimeLastingInfosMin.Length; i < length; i++)
                {
                    m_mapTimeLastingMin.Add(info.TimeLastingInfosMin[i].LevelID, info.TimeLastingInfosMin[i].Times);
                }
            }

            if (info.TimeLastingInfosMax != null && info.TimeLastingInfosMax.Length > 0)
            {
                m_mapTimeLastingMax.Clear();
                for (int i = 0, length = info.TimeLastingInfosMax.Length; i < length; i++)
                {
                    m_mapTimeLastingMax.Add(info.TimeLastingInfosMax[i].LevelID, info.TimeLastingInfosMax[i].Times);
                }
            }     

        }
    }

    
    /// <summary>
    /// Handles one death: bumps the counter for the cause and pushes it to the platform, then bumps
    /// the total and current-level counts. checkAchievementByDeath runs after the increments, so an
    /// achievement with Value 3 unlocks on the third death of that cause. A type outside the three
    /// cases still counts toward the total and the current level.
    /// </summary>
    public void onDeathByType(eDeathType type)
    {
        switch (type)
        {
            case eDeathType.E_DEATH_FALL_DOWN:
                {
                    m_iDeathByFallCnt++;
                    T_PlatformSDKMgr.UpdateFallCnt(m_iDeathByFallCnt);
                    UnityEngine.Debug.logger.Log("Death by fall down, m_iDeathByFallCnt = " + m_iDeathByFallCnt);
                }
                break;
            case eDeathType.E_DEATH_TRAP:
                {
                    m_iDeathByTrapCnt++;
                    T_PlatformSDKMgr.UpdateTrapCnt(m_iDeathByTrapCnt);
                    UnityEngine.Debug.logger.Log("Death by trap, m_iDeathByTrapCnt = " + m_iDeathByTrapCnt);
                }
                break;
            case eDeathType.E_DEATH_MONSTER:
                {
                    m_iDeathByMonsterCnt++;
                    T_PlatformSDKMgr.UpdateMonsterCnt(m_iDeathByMonsterCnt);
                    UnityEngine.Debug.logger.Log("Death by monster, m_iDeathByMonsterCnt = " + m_iDeathByMonsterCnt);
                }
                break;
        }
        m_iDeathCnt++;
        T_PlatformSDKMgr.UpdateDeathCnt(m_iDeathCnt);
        m_iCurLevelDeathCnt++;        
        UnityEngine.Debug.logger.Log("Death Cnt update, m_iDeathCnt = " + m_iDeathCnt);
        // Per-cause achievement checks run first, then T_LevelMgr is told to refresh its death
        // count.
        checkAchievementByDeath(type);
        Singleton<T_LevelMgr>.Instance.UpdateDeathCnt();
    }

    /// <summary>
    /// Bumps the matching trigger counter, then checks achievements of that subtype. Only the bed
    /// count is sent to T_PlatformSDKMgr here; the others reach the platform through
    /// asyncAchievementProgress in checkAchievementByTrigger.
    /// </summary>
    public void onTriggerByType(eAchievementTriggerType type)
    {
        switch (type)
        {
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR:
                {
                    m_iTriggerBearCnt++;
                    UnityEngine.Debug.logger.Log("Trigger Cnt update, m_iTriggerBearCnt = " + m_iTriggerBearCnt);
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED:
                {
                    m_iTriggerBedCnt++;
                    T_PlatformSDKMgr.UpdateTriggerBedCnt(m_iTriggerBedCnt);
                    UnityEngine.Debug.logger.Log("Trigger Cnt update, m_iTriggerBedCnt = " + m_iTriggerBedCnt);
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK:
                {
                    m_iTriggerBookCnt++;
                    UnityEngine.Debug.logger.Log("Trigger Cnt update, m_iTriggerBookCnt = " + m_iTriggerBookCnt);
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR:
                {
                    m_iTriggerMirrorCnt++;
                    UnityEngine.Debug.logger.Log("Trigger Cnt update, m_iTriggerMirrorCnt = " + m_iTriggerMirrorCnt);
                }
                break;
        }
        checkAchievementByTrigger(type);
    }

    /// <summary>
    /// Rechecks every locked collect achievement against the bag and unlocks it once T_ItemMgr
    /// reports enough of each listed item. The inner loop stops at the first item that falls short.
    /// An entry whose Items array is empty keeps isDone true and is granted on the first call.
    /// </summary>
    public void onGetItem()
    {
        List<AchievementInfo> infos = new List<AchievementInfo>();
        if(Singleton<T_ConfigMgr>.Instance.GetAchievementsByType((int)eAchievementType.E_ACHIEVEMENT_COLLECT, ref infos))
        {
            foreach(AchievementInfo info in infos)
            {
                if(!IsUnlockedAchievement(info.ID))
                {
                    int length = info.Items.Length;
                    bool isDone = true;
                    for(int i = 0; i < length; i++)
                    {
                        if(!Singleton<T_ItemMgr>.Instance.isItemEnough(info.Items[i].ID, info.Items[i].Count))
                        {
                            isDone = false;
                            break;
                        }
                    }
                    if(isDone)
                    {
                        GetAchievementByID(info.ID);
                    }
                }
            }
        }
    }

    private void checkAchievementByType(eAchievementType type)
    {
        switch (type)
        {
            case eAchievementType.E_ACHIEVEMENT_BEAR:
                break;
            case eAchievementType.E_ACHIEVEMENT_CLEARANCE:
                break;
            case eAchievementType.E_ACHIEVEMENT_COLLECT:
                break;
            case eAchievementType.E_ACHIEVEMENT_DEATH:
                break;
            case eAchievementType.E_ACHIEVEMENT_MISC:
                break;
            case eAchievementType.E_ACHIEVEMENT_MIST:
                break;
            case eAchievementType.E_ACHIEVEMENT_NPC:
                break;
            case eAchievementType.E_ACHIEVEMENT_TRIGGER:
                break;
        }
    }

    /// <summary>
    /// Forwards progress to the platform; both counts are cast to uint for the SDK call.
    /// </summary>
    void asyncAchievementProgress(int id, int curValue, int maxValue)
    {
        T_PlatformSDKMgr.AsyncTriggerAchievementProgress(id, (uint)curValue, (uint)maxValue);
    }

    /// <summary>
    /// For the given trigger subtype, reports progress on each still-locked achievement and unlocks
    /// those whose Value the counter has reached. Progress is sent before the threshold test, so
    /// the last report carries a value at or above the maximum: count 5 with Value 5 sends 5/5,
    /// then unlocks.
    /// </summary>
    void checkAchievementByTrigger(eAchievementTriggerType type)
    {
        switch (type)
        {
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_TRIGGER
                        , (int)eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                asyncAchievementProgress(info.ID, m_iTriggerBedCnt, info.Value);

                                if (m_iTriggerBedCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                            }
                        }
                    }
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_TRIGGER
                        , (int)eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BEAR, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                asyncAchievementProgress(info.ID, m_iTriggerBearCnt, info.Value);

                                if (m_iTriggerBearCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                            }
                        }
                    }
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_TRIGGER
                        , (int)eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BOOK, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                asyncAchievementProgress(info.ID, m_iTriggerBookCnt, info.Value);

                                if (m_iTriggerBookCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                            }
                        }
                    }
                }
                break;
            case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_TRIGGER
                        , (int)eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                asyncAchievementProgress(info.ID, m_iTriggerMirrorCnt, info.Value);

                                if (m_iTriggerMirrorCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Same scan for death achievements, but progress is reported only while below the threshold,
    /// and reaching it unlocks instead. Example: Value 10 with a fall count of 9 sends 9/10; the
    /// tenth fall unlocks without a progress call.
    /// </summary>
    void checkAchievementByDeath(eDeathType type)
    {
        switch(type)
        {
            case eDeathType.E_DEATH_FALL_DOWN:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if(Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_DEATH, (int)eDeathType.E_DEATH_FALL_DOWN, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                if(m_iDeathByFallCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                                else
                                {
                                    asyncAchievementProgress(info.ID, m_iDeathByFallCnt, info.Value);
                                }  
                            }
                        }
                    }
                }
                break;
            case eDeathType.E_DEATH_TRAP:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if(Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_DEATH, (int)eDeathType.E_DEATH_TRAP, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                if(m_iDeathByTrapCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                                else
                                {
                                    asyncAchievementProgress(info.ID, m_iDeathByTrapCnt, info.Value);
                                }
                            }
                        }
                    }
                }
                break;
            case eDeathType.E_DEATH_MONSTER:
                {
                    List<AchievementInfo> infos = new List<AchievementInfo>();
                    if(Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_DEATH, (int)eDeathType.E_DEATH_MONSTER, ref infos))
                    {
                        foreach(AchievementInfo info in infos)
                        {
                            if(!IsUnlockedAchievement(info.ID))
                            {
                                if(m_iDeathByMonsterCnt >= info.Value)
                                {
                                    GetAchievementByID(info.ID);
                                }
                                else
                                {
                                    asyncAchievementProgress(info.ID, m_iDeathByMonsterCnt, info.Value);
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Linear search over mixed string and int entries; empty strings are skipped before int.Parse.
    /// A null list means nothing is unlocked.
    /// </summary>
    public bool  IsUnlockedAchievement( int id )
    {
        if (m_UnlockedAchievement != null)
        {
            int length = m_UnlockedAchievement.Count;
            for (int i = 0; i < length; i++)
            {
                if ((m_UnlockedAchievement[i].ToString() != string.Empty) && 
                    (int.Parse(m_UnlockedAchievement[i].ToString()) == id))
                {
                    return true;
                }
            }
        }
        return false;
    }
 
    
    /// <summary>
    /// Unlocks without checking for duplicates, so every caller in this class tests
    /// IsUnlockedAchievement first. The ID is queued for its movie only when T_GameMgr enables
    /// movies, then added to the unlocked list before T_ConfigMgr.SaveData is called, and finally
    /// reported to the platform.
    /// </summary>
    public void GetAchievementByID(int id)
    {
        if (Singleton<T_GameMgr>.Instance.isPlayAchievementMovie())
        {
            m_AchievementPlayList.Add(id);
            // Playback starts at once only if nothing is playing; otherwise the ID waits in the
            // queue until onAchievementMovieEnd.
            CheckAchievementCanPlay();
        }
        m_UnlockedAchievement.Add(id);
        Singleton<T_ConfigMgr>.Instance.SaveData();
        T_PlatformSDKMgr.MakeAchievementByID(id);
    }

    /// <summary>
    /// Plays the head of the queue without removing it; the ID stays at index 0 until
    /// onAchievementMovieEnd pops it. The IsPlayingAchievement check stops a second movie from
    /// starting over the first.
    /// </summary>
    public void CheckAchievementCanPlay()
    {
        if (m_AchievementPlayList.Count > 0 && !Singleton<T_LevelMgr>.Instance.IsPlayingAchievement())
        {
            Singleton<T_LevelMgr>.Instance.PlayAchievementByID(int.Parse(m_AchievementPlayList[0].ToString()));
        }
    }

    /// <summary>
    /// Drops the finished movie from the queue head, then starts the next one if any remain.
    /// </summary>
    public void onAchievementMovieEnd(TriggerEvent evt)
    {
        if (m_AchievementPlayList.Count > 0)
        {
            m_AchievementPlayList.RemoveAt(0);
        }
        
        CheckAchievementCanPlay();
    }

    /// <summary>
    /// Grants the NPC achievement whose configured Value equals the event's iSubValue; zero or
    /// negative sub-values are ignored.
    /// </summary>
    public void onNPCTalkEnd(TriggerEvent evt)
    {
        if (evt.iSubValue > 0)
        {
            AchievementInfo info = new AchievementInfo();
            if (Singleton<T_ConfigMgr>.Instance.GetAchievementByTypeAndValue((int)eAchievementType.E_ACHIEVEMENT_NPC, evt.iSubValue, ref info)
                && !IsUnlockedAchievement(info.ID))
            {
                GetAchievementByID(info.ID);
            }
        }
    }

    /// <summary>
    /// Records the current level as mist-cleared and grants mist achievements: subtype 0 when the
    /// list was empty, subtype 1 once every configured mist level has been cleared.
    /// </summary>
    public void onLevelMaskClearance(TriggerEvent evt)
    {
        int curLevel = Singleton<T_GameMgr>.Instance.getCurLevelID();
        // An empty list means this is the first mist clearance. The level ID is recorded here,
        // whether or not any subtype-0 achievement is still to unlock.
        if (m_MistLevel.Count == 0)
        {
            addMistClearedLevelID(curLevel);
            List<AchievementInfo> infos = new List<AchievementInfo>();
            if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_MIST, 0, ref infos))
            {
                foreach (AchievementInfo info in infos)
                {
                    if (!IsUnlockedAchievement(info.ID))
                    {
                        GetAchievementByID(info.ID);
                    }
                }
            }
        }
        else if (addMistClearedLevelID(curLevel))
        {
            // Reached only for a level not yet in the list, so clearing a known level again
            // changes nothing. canGetAllMistAchievement runs for each entry and already sees the
            // level just added.
            List<AchievementInfo> infos = new List<AchievementInfo>();
            if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_MIST, 1, ref infos))
            {
                foreach (AchievementInfo info in infos)
                {
                    if (!IsUnlockedAchievement(info.ID) && canGetAllMistAchievement())
                    {
                        GetAchievementByID(info.ID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grants every locked clearance achievement on any level clear, then runs the low-death check.
    /// </summary>
    public void onLevelClearance()
    {
        List<AchievementInfo> infos = new List<AchievementInfo>();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByType((int)eAchievementType.E_ACHIEVEMENT_CLEARANCE, ref infos))
        {
            foreach (AchievementInfo info in infos)
            {
                if (!IsUnlockedAchievement(info.ID))
                {
                    GetAchievementByID(info.ID);
                }
            }
        }

        checkLessDeath();
    }

    /// <summary>
    /// Compares the total death count, not the per-level one, with each locked E_DEATH_LESS
    /// achievement: Value 5 with 4 total deaths unlocks it, 6 deaths do not.
    /// </summary>
    public void checkLessDeath()
    {
        List<AchievementInfo> infos = new List<AchievementInfo>();
        if (Singleton<T_ConfigMgr>.Instance.GetAchievementsByTypeAndSubTypes((int)eAchievementType.E_ACHIEVEMENT_DEATH,
            (int)eDeathType.E_DEATH_LESS, ref infos))
        {
            foreach (AchievementInfo info in infos)
            {
                if (!IsUnlockedAchievement(info.ID) && m_iDeathCnt <= info.Value)
                {
                    GetAchievementByID(info.ID);
                }
            }
        }
    }

    /// <summary>
    /// Runs the base cleanup first, then removes the three listeners added in Start; the instance
    /// check skips removal when the event manager no longer exists.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if(Singleton<T_EventMgr>.Instance)
        {
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_ACHIEVEMENT_MOVIE_END, this.gameObject);
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_NPC_TALK_END, this.gameObject);
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_LEVEL_MASK_CLEARANCE, this.gameObject);
        }
    }

    /// <summary>
    /// Records the finished level's death count and time into the four per-level maps and sends
    /// them to the platform. A first clear sets min and max to the same value; later clears only
    /// lower the min or raise the max. Example: a first clear with 3 deaths gives min 3 and max 3;
    /// a later clear with 1 death gives min 1, max 3.
    /// </summary>
    public void UpdatePlayerStats(int id)
    {
        if (m_mapDeathInfosMin.ContainsKey(id))
        {
            if (m_iCurLevelDeathCnt < m_mapDeathInfosMin[id])
            {
                m_mapDeathInfosMin[id] = m_iCurLevelDeathCnt;
            }
        }
        else
        {
            m_mapDeathInfosMin.Add(id, m_iCurLevelDeathCnt);
        }

        if (m_mapDeathInfosMax.ContainsKey(id))
        {
            if (m_iCurLevelDeathCnt > m_mapDeathInfosMax[id])
            {
                m_mapDeathInfosMax[id] = m_iCurLevelDeathCnt;
            }
        }
        else
        {
            m_mapDeathInfosMax.Add(id, m_iCurLevelDeathCnt);
        }

        // If the level time has a fractional part, the (int) cast truncates it, e.g. 12.9 seconds
        // is stored as 12.
        int lastingTime = (int)Singleton<T_LevelMgr>.Instance.GetCurLevelLastingTime();
        if (m_mapTimeLastingMin.ContainsKey(id))
        {            
            if (lastingTime < m_mapTimeLastingMin[id])
            {
                m_mapTimeLastingMin[id] = lastingTime;
            }
        }
        else
        {
            m_mapTimeLastingMin.Add(id, lastingTime);
        }

        if (m_mapTimeLastingMax.ContainsKey(id))
        {
            if (lastingTime > m_mapTimeLastingMax[id])
            {
                m_mapTimeLastingMax[id] = lastingTime;
            }
        }
        else
        {
            m_mapTimeLastingMax.Add(id, lastingTime);
        }

        T_PlatformSDKMgr.UpdatePlayerStats(id, m_iCurLevelDeathCnt, lastingTime);
    }
    public int GetCurLevelDeathCnt()
    {
        return m_iCurLevelDeathCnt;
    }
}
