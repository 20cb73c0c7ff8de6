using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's start and level flow. It sits in the boot scene; the public fields are the scene's
/// settings. Start brings up sound and the platform, then the splash (or the level already in the
/// scene when started from the editor); the splash end calls StartGame.
/// </summary>
public class T_GameMgr : Singleton<T_GameMgr>
{
	// 场景设置
	public bool					m_bStartByEditor = false;
	public string				m_strLanguage = "CHN";
	public ePlatformSDKType		m_ePlatformSDKType = ePlatformSDKType.E_PLATFORM_NULL;
	public bool					m_bSplashWithWarning = true;
	public bool					m_bPlayAchievementMovie = true;
	// 透视相机的视角, 以设计分辨率的宽高比为准
	public float				m_fPrespectiveFOV = 60.0f;
	public float				m_fDesignAspect = 16.0f / 9.0f;

	// 光照参数 (T_LevelMgr.SetLightParam), 时间单位为毫秒
	public int					m_iMaxLightPoints = 150;
	public int					m_iPointsPerStar = 10;
	public int					m_iMSecPerPoint = 200;
	public int					m_iUpdateLightMSec = 500;

	private int					m_iCurLevelID = 0;
	private int					m_iScreenWidth;
	private int					m_iScreenHeight;

	void Start()
	{
		m_iScreenWidth = Screen.width;
		m_iScreenHeight = Screen.height;

		// The scene's language; Steam may switch it in InitByType.
		UpdateLanguage(m_strLanguage);
		Singleton<T_SoundMgr>.Instance.Init();
		T_PlatformSDKMgr.InitByType(m_ePlatformSDKType);

		if (m_bStartByEditor)
		{
			// The level is already in the scene: only the references are picked up.
			SetLightParam();
			Singleton<T_LevelMgr>.Instance.InitLevelByEditor();
		}
		else
		{
			Singleton<T_SplashMgr>.Instance.StartSplash(m_bSplashWithWarning);
		}
	}

	void Update()
	{
		// The cameras refit themselves on this event.
		if (Screen.width != m_iScreenWidth || Screen.height != m_iScreenHeight)
		{
			m_iScreenWidth = Screen.width;
			m_iScreenHeight = Screen.height;
			Singleton<T_EventMgr>.Instance.dispatchEvent(new TriggerEvent(TriggerEvent.EVENT_CAMERA_ADJUST));
		}
	}

	// 闪屏结束后开始游戏: 存档的关卡, 没有存档则为默认关卡
	public void StartGame()
	{
		// LoadLevelBySaveData leaves the id as it is when there is no save.
		int levelID = T_ConfigMgr.m_stGameCfg.DefaultLevelID;
		T_PlatformSDKMgr.LoadLevelBySaveData(ref levelID);
		LoadLevelByID(levelID);
	}

	public void LoadLevelByID(int id)
	{
		GameObject oldLevel = T_LevelMgr.m_levelInst;
		Singleton<T_LevelMgr>.Instance.DestroyLevel();
		StartCoroutine(InitLevelWhenDestroyed(oldLevel, id));
	}

	// Destroy takes effect at the end of the frame, so the new level is built once the old one is
	// gone (the new level's doors and canvas are found by name).
	IEnumerator InitLevelWhenDestroyed(GameObject oldLevel, int id)
	{
		yield return null;
		while (oldLevel != null)
		{
			yield return null;
		}

		m_iCurLevelID = id;
		SetLightParam();
		if (!Singleton<T_LevelMgr>.Instance.InitLevelByID(id))
		{
			Debug.LogErrorFormat("LoadLevelByID: level [{0}] is not configured", id);
		}
	}

	public void ReloadLevel()
	{
		LoadLevelByID(m_iCurLevelID);
	}

	// 记录通关的关卡, 然后加载关卡列表中的下一关 (最后一关之后回到第一关)
	public void LoadNexLevel()
	{
		Singleton<T_AchievementMgr>.Instance.UpdatePlayerStats(m_iCurLevelID);

		int index = getCurLevelIndex();
		List<LevelInfo> levels = Singleton<T_ConfigMgr>.Instance.getCurLevelListInfos();
		int nextID;
		if (index >= 0 && index + 1 < levels.Count)
		{
			nextID = Singleton<T_ConfigMgr>.Instance.GetLevelIDByIndex(index + 1);
		}
		else
		{
			nextID = Singleton<T_ConfigMgr>.Instance.GetFirstLevelID();
		}
		LoadLevelByID(nextID);
	}

	public int getCurLevelID()
	{
		return m_iCurLevelID;
	}

	// Index of the current level in GameInfo.LevelList, 0 when it is not in the list.
	public int getCurLevelIndex()
	{
		List<LevelInfo> levels = Singleton<T_ConfigMgr>.Instance.getCurLevelListInfos();
		for (int i = 0; i < levels.Count; i++)
		{
			if (levels[i].ID == m_iCurLevelID)
			{
				return i;
			}
		}
		return 0;
	}

	public void Respawn(string tag, eDeathType type)
	{
		Singleton<T_LevelMgr>.Instance.PrepareToRespawn(tag, type);
	}

	// The menus run on real time, since the game time stops while paused.
	public void SetGameState(bool bPaused)
	{
		Time.timeScale = bPaused ? 0.0f : 1.0f;
	}

	public void ExitGame()
	{
		T_PlatformSDKMgr.OnExitGame();
		Application.Quit();
	}

	public void UpdateLanguage(string language)
	{
		m_strLanguage = language;
		Singleton<T_ConfigMgr>.Instance.UpdateLanguage(language);
		Singleton<T_SplashMgr>.Instance.updateLOGOByLanguage(language);
	}

	public bool isPlayAchievementMovie()
	{
		return m_bPlayAchievementMovie;
	}

	// The vertical field of view that keeps the design width visible on the current screen, as
	// CameraAdjust does for the orthographic cameras.
	public float getPrespectiveFOV()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		float halfTan = Mathf.Tan(m_fPrespectiveFOV * 0.5f * Mathf.Deg2Rad) * m_fDesignAspect / aspect;
		return 2.0f * Mathf.Atan(halfTan) * Mathf.Rad2Deg;
	}

	private void SetLightParam()
	{
		Singleton<T_LevelMgr>.Instance.SetLightParam(m_iMaxLightPoints, m_iPointsPerStar, m_iMSecPerPoint, m_iUpdateLightMSec);
	}
}
