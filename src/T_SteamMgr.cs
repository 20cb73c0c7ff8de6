/*
 * Bridges the game to Steam user stats and achievements. Init starts the Steam API, switches the
 * game language to INT when Steam reports English, registers three stat callbacks and requests the
 * current stats. Update pumps SteamAPI.RunCallbacks each frame so those callbacks can fire. When
 * stats arrive for this app, m_bStatsReceived is set and each configured achievement is read and
 * handed to the achievement manager. Until then the stat and achievement methods return early.
 * SetStat and SetAchievement changes are held locally until AsyncStoreStats sends them, and
 * OnDestroy disposes the callbacks and shuts the API down.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Steamworks;

public class T_SteamMgr : Singleton<T_SteamMgr> {
	/// <summary>
	/// Kept as fields so the registrations can be disposed in OnDestroy; all three stay null when
	/// SteamAPI.Init fails.
	/// </summary>
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	/// <summary>
	/// This app's ID; OnUserStatsReceived compares it with the callback's game ID so that stats
	/// replies for any other game are ignored.
	/// </summary>
	private CGameID m_GameID;
	//是否在steam后台加载完毕
	private bool m_bStatsReceived = false;		
	/// <summary>
	/// GetCurrentGameLanguage must return exactly this value for Init to switch the game to INT;
	/// any other language leaves the game's language setting untouched.
	/// </summary>
	private string m_strSteamEnglish = "english";

	/// <summary>
	/// Does nothing when SteamAPI.Init fails, so m_bStatsReceived stays false and every stat and
	/// achievement method below stays a no-op for the whole session.
	/// </summary>
	public void Init () {
		if (SteamAPI.Init())
		{
            string strLang = SteamApps.GetCurrentGameLanguage();
            if (strLang == m_strSteamEnglish)
            {
                Singleton<T_GameMgr>.Instance.UpdateLanguage("INT");
            }

			m_GameID = new CGameID(SteamUtils.GetAppID());
            Debug.logger.Log(SteamFriends.GetPersonaName());


			// Registered before RequestCurrentStats, so the UserStatsReceived reply has a handler
			// when RunCallbacks later dispatches it.
			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create (OnUserStatsReceived);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create (OnUserAchievementStored);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create (OnUserStatsStored);

			//客户端向steam获取游戏数据
			if(SteamUserStats.RequestCurrentStats()){
                Debug.logger.Log("RequestCurrentStats success");

            }

		}
	}
	/// <summary>
	/// Steamworks invokes registered callbacks only from inside RunCallbacks, so without this
	/// per-frame call OnUserStatsReceived would never run and m_bStatsReceived would never be set.
	/// </summary>
	void Update () {
		SteamAPI.RunCallbacks ();
	}

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        Debug.logger.Log("OnUserStatsStored success");
    }

    private void OnUserAchievementStored(UserAchievementStored_t pCallback)
    {
        Debug.logger.Log("OnUserAchievementStored success");
    }

    /// <summary>
    /// Handles the reply to RequestCurrentStats. It also consults SteamManager.Initialized, a
    /// separate class, and returns without setting the flag if that reports false.
    /// </summary>
    private void OnUserStatsReceived (UserStatsReceived_t pCallback) {
		if (!SteamManager.Initialized) {
			return;
		}
		//所有玩家向steam获取游戏数据成功
		if ((ulong)m_GameID == pCallback.m_nGameID) {
		    if (pCallback.m_eResult == EResult.k_EResultOK) {
				Debug.Log ("Received stats and achievements from Steam\n");
				m_bStatsReceived = true;

				//初始化成就
				AchievementInfo[] infos = Singleton<T_ConfigMgr>.Instance.GetAchievementCfgs();
				// For each configured achievement, reads its unlocked flag and a progress value
				// and passes both, with the configured target info.Value, to the achievement
				// manager. If GetAchievement fails, for example on a name Steam does not know, it
				// logs a warning and skips that entry.
				foreach(AchievementInfo info in infos)
				{
					// The helper sets curValue to 0 for types with no backing stat. Its bool
					// result is not consulted, so the value is passed on as it is.
					int curValue = 0;
					bool isUnlocked = false;
					bool ret = SteamUserStats.GetAchievement(info.Name,out isUnlocked);
					if(ret)
					{
						//取得achievement显示的内容
						GetCurValueByAchieventInfo(info,out curValue);
						//初始化成就
						Singleton<T_AchievementMgr>.Instance.initAchievementByPlatform(info.Name,isUnlocked,info.IsInProgress,curValue,info.Value);
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + info.Name);
					}
				}
			} else {
				Debug.Log ("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//点亮某个成就
	public void MakeAchievementByID(int id)
	{
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;

		AchievementInfo info = new AchievementInfo ();
		// An ID unknown to the config manager does nothing.
		if (Singleton<T_ConfigMgr>.Instance.GetAchievementByID (id, out info)) {

			bool isUnlocked = false;
			bool ret = SteamUserStats.GetAchievement(info.Name,out isUnlocked);
			// SetAchievement runs only while Steam reports the achievement locked. Stats are
			// stored whenever the lookup succeeds, so repeating the call for an unlocked
			// achievement still sends an upload.
			if(ret)
			{
				//获得某个成就之前未获得
				if(!isUnlocked)
				{
					// This only changes Steam's local state. The AsyncStoreStats call below is
					// what sends it.
					bool result = SteamUserStats.SetAchievement(info.Name);
					if(result)
					{
                        Debug.logger.Log("MakeAchievementByID success id = "+id);

                    }

				}

				//貌似每次设置都要调用setStats
				AsyncStoreStats();
			}
		}


	}

	//刷新带进度的成就
	public void AsyncTriggerAchievementProgress(int id,uint curValue,uint maxValue){    
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;

		AchievementInfo info = new AchievementInfo ();
		// Configs with a null or empty name are skipped. The progress is only indicated here.
		// Nothing in this method calls AsyncStoreStats, so no upload follows from it.
		if (Singleton<T_ConfigMgr>.Instance.GetAchievementByID (id, out info)) {

			if(info.Name != null && info.Name != string.Empty){
				bool result =SteamUserStats.IndicateAchievementProgress(info.Name,curValue,maxValue);
				if(result){
                    Debug.logger.Log("AsyncTriggerAchievementProgress success id = " + id + " curValue = " + curValue + " maxValue = " + maxValue);

                }
			}

		}
	}

	//对特殊成就获取显示内容
	private bool GetCurValueByAchieventInfo(AchievementInfo info, out int curValue)
	{
		// Routes by achievement type to the per-subtype stat readers. Type and SubType are cast
		// straight to the enums, and any other type gives curValue 0 and false.
		bool ret = false;
		switch((eAchievementType)info.Type)
		{
		case eAchievementType.E_ACHIEVEMENT_DEATH:
			ret = GetCurValueByDeathType((eDeathType)info.SubType,out curValue);
			break;
		case eAchievementType.E_ACHIEVEMENT_TRIGGER:
			ret = GetCurValueByTriggerType((eAchievementTriggerType)info.SubType,out curValue);
			break;
		default:
			curValue = 0;
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Maps a death subtype to its counter stat; for example, E_DEATH_TRAP reads
	/// STATS_DEATH_CNT_TRAP. Any unlisted subtype gives 0 and false.
	/// </summary>
	private bool GetCurValueByDeathType(eDeathType type, out int curValue)
	{
		bool ret = false;
		switch (type) {
		case eDeathType.E_DEATH_FALL_DOWN:
			ret = SteamUserStats.GetStat(T_AchievementMgr.STATS_DEATH_CNT_FALL, out curValue);
			break;
		case eDeathType.E_DEATH_TRAP:
			ret = SteamUserStats.GetStat(T_AchievementMgr.STATS_DEATH_CNT_TRAP, out curValue);
			break;
		case eDeathType.E_DEATH_MONSTER:
			ret = SteamUserStats.GetStat(T_AchievementMgr.STATS_DEATH_CNT_MONSTER, out curValue);
			break;
		default:
			curValue = 0;
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Only the bed trigger has a backing stat. Every other trigger subtype gives 0 and false.
	/// </summary>
	private bool GetCurValueByTriggerType(eAchievementTriggerType type, out int curValue)
	{
		bool ret = false;
		switch (type) {
		case eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_BED:
			ret = SteamUserStats.GetStat(T_AchievementMgr.STATS_TRIGGER_BED_CNT, out curValue);
			break;
		default:
			curValue = 0;
			break;
		}
		return ret;
	}

	//更新玩家死亡次数和通关时间
	public void UpdatePlayerStats(int curLevel,int curDeathCnt,int timeLasting){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;

		//获取当前最身的关卡
		int maxLevel = 0;
		// The max level is raised only when the read succeeded and IsBehindLevel(maxLevel,
		// curLevel) returns true; otherwise the stored value is left as it is.
		bool maxLevelStatus = SteamUserStats.GetStat(T_AchievementMgr.STATS_MAX_LEVEL, out maxLevel);
		if (maxLevelStatus && Singleton<T_ConfigMgr>.Instance.IsBehindLevel(maxLevel,curLevel)) {

			//更新历史达到的最大的关卡
			SteamUserStats.SetStat(T_AchievementMgr.STATS_MAX_LEVEL, curLevel);
		}

		//获取死亡次数
		int minDeathCount = 0;
		int maxDeathCount = 0;

		// Per-level stats are named by appending the level number to a base stat name. For level
		// 3, this reads STATS_DEATH_CNT_MIN followed by the digits 3.
		bool minDeathStatus = SteamUserStats.GetStat(T_AchievementMgr.STATS_DEATH_CNT_MIN + curLevel, out minDeathCount);
		if (minDeathStatus) {
			//更新双方的最大和最小值,-1表示历史没有记录
			if (curDeathCnt < minDeathCount || minDeathCount == -1) {
				SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_MIN + curLevel, curDeathCnt);
			}
		}
		bool maxDeathStatus = SteamUserStats.GetStat(T_AchievementMgr.STATS_DEATH_CNT_MAX + curLevel, out maxDeathCount);
		if (maxDeathStatus) {
			// Example: with a stored max of 4 and curDeathCnt 6, 6 is written; with a stored max
			// of 8, nothing changes.
			if (curDeathCnt > maxDeathCount || maxDeathCount == -1) {
				SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_MAX + curLevel, curDeathCnt);
			}
		}

		//获取通关时间
		int minClearanceTime = 0;
		int maxClearanceTime = 0;
		
		// Clearance times use the same per-level min/max rule. Example: with a stored min of 120
		// and timeLasting 95, 95 is written, and a stored max of 120 stays.
		bool minTimeStatus = SteamUserStats.GetStat(T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + curLevel, out minClearanceTime);
		if (minTimeStatus) {
			if (timeLasting < minClearanceTime || minClearanceTime == -1) {
				SteamUserStats.SetStat (T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + curLevel, timeLasting);
			}
		}
		bool maxTimeStatus = SteamUserStats.GetStat(T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + curLevel, out maxClearanceTime);
		if (maxTimeStatus) {
			if (timeLasting > maxClearanceTime || maxClearanceTime == -1) {
				SteamUserStats.SetStat (T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + curLevel, timeLasting);
			}
		}

		// One upload covers all the SetStat calls above. A stat whose read failed is left
		// unchanged.
		AsyncStoreStats ();
	}

	//steam上传信息
	public void AsyncStoreStats(){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;

		// A true result only means the request went out. The outcome arrives later through
		// OnUserStatsStored or OnUserAchievementStored, which only log it.
		bool result =SteamUserStats.StoreStats();
		if(result)
		{
            Debug.logger.Log("AsyncStoreStats success");

        }
	}

	/// <summary>
	/// The counter setters overwrite the stat with cnt instead of adding to it, and they do not
	/// upload. The value reaches Steam on the next AsyncStoreStats, for example from
	/// UpdatePlayerStats or OnExitGame.
	/// </summary>
	public void UpdateFallCnt(int cnt){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;
		
		SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_FALL, cnt);
	}
	
	
	public void UpdateTrapCnt(int cnt){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;
		
		SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_TRAP, cnt);
	}

	public void UpdateMonsterCnt(int cnt){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;
		
		SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_MONSTER, cnt);
	}

	public  void UpdateDeathCnt(int cnt){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;
		
		SteamUserStats.SetStat (T_AchievementMgr.STATS_DEATH_CNT_ALL, cnt);
	}

	public void UpdateTriggerBedCnt(int cnt){
		//数据没有收到，返回
		if (!m_bStatsReceived)
			return;
		
		SteamUserStats.SetStat (T_AchievementMgr.STATS_TRIGGER_BED_CNT, cnt);
	}

	/// <summary>
	/// Sends any pending stat changes. It is still a no-op if stats were never received.
	/// </summary>
	public void OnExitGame(){
		AsyncStoreStats ();
	}

	/// <summary>
	/// Disposes whichever callbacks were created before shutting Steam down; all three are null if
	/// Init never succeeded.
	/// </summary>
	public override void OnDestroy(){
		base.OnDestroy ();

		if (m_UserAchievementStored != null)
			m_UserAchievementStored.Dispose ();
		if (m_UserStatsReceived != null)
			m_UserStatsReceived.Dispose ();
		if (m_UserStatsStored != null)
			m_UserStatsStored.Dispose ();

		SteamAPI.Shutdown ();
	}
}
