using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Config and save. The config is read once from the TextAssets under Resources/Config (JSON,
/// LitJson) and shared by every instance; the words follow the current language (CHN or INT, set
/// by UpdateLanguage). The save is one JSON DataInfo at persistentDataPath/Data/Save.
/// </summary>
public class T_ConfigMgr : Singleton<T_ConfigMgr>
{
	public static GameInfo m_stGameCfg;

	public static string m_strConfigPath =		"Config/";
	public static string m_strSavePath =		"/Data/Save";

	// 配置 (只读一次)
	private static List<LevelInfo>						m_LevelInfos;
	private static List<int>							m_LevelList;		// GameInfo.LevelList 的顺序
	private static string[]								m_MistList;
	private static AchievementInfo[]					m_AchievementInfos;
	private static List<WordsInfo>						m_WordsInfos;
	private static List<ItemInfo>						m_ItemInfos;
	private static Dictionary<string, Dictionary<int, string>>	m_mapWordsByLanguage = new Dictionary<string, Dictionary<int, string>>();

	private string						m_strLanguage = "CHN";
	private Dictionary<int, string>		m_mapCurWords;
	private DataInfo					m_SaveData;		// 当前存档 (首次使用时从文件读取)

	void Awake()
	{
		LoadConfig();
	}

	private static void LoadConfig()
	{
		if (m_stGameCfg != null)
		{
			return;
		}

		GameInfo gameCfg = ReadConfig<GameInfo>("GameInfo");
		m_LevelInfos = ReadConfig<List<LevelInfo>>("LevelInfo");
		m_AchievementInfos = ReadConfig<List<AchievementInfo>>("AchievementInfo").ToArray();
		m_WordsInfos = ReadConfig<List<WordsInfo>>("WordsInfo");
		m_ItemInfos = ReadConfig<List<ItemInfo>>("ItemInfo");

		// 逗号分隔的列表, 空项跳过
		m_LevelList = new List<int>();
		m_MistList = new string[0];
		if (gameCfg.LevelList != null)
		{
			foreach (string id in gameCfg.LevelList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				m_LevelList.Add(int.Parse(id));
			}
		}
		if (gameCfg.MistList != null)
		{
			m_MistList = gameCfg.MistList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}
		m_stGameCfg = gameCfg;
	}

	/// <summary>
	/// A missing file logs an error and gives an empty list (a blank GameInfo for the game config).
	/// </summary>
	private static T ReadConfig<T>(string name) where T : new()
	{
		TextAsset asset = Resources.Load<TextAsset>(m_strConfigPath + name);
		if (asset == null)
		{
			Debug.LogErrorFormat("T_ConfigMgr: config [{0}] not found", name);
			return new T();
		}
		return JsonMapper.ToObject<T>(asset.text);
	}

	#region Language
	/// <summary>
	/// Switches the localized words to a language ("CHN", "INT"), read from Config/Localized_[lang].
	/// </summary>
	public void UpdateLanguage(string language)
	{
		m_strLanguage = language;
		m_mapCurWords = null;
	}

	private Dictionary<int, string> GetCurWords()
	{
		if (m_mapCurWords == null)
		{
			if (!m_mapWordsByLanguage.TryGetValue(m_strLanguage, out m_mapCurWords))
			{
				m_mapCurWords = new Dictionary<int, string>();
				foreach (LocalizedInfo info in ReadConfig<List<LocalizedInfo>>("Localized_" + m_strLanguage))
				{
					m_mapCurWords[info.ID] = info.Desc;
				}
				m_mapWordsByLanguage[m_strLanguage] = m_mapCurWords;
			}
		}
		return m_mapCurWords;
	}

	/// <summary>
	/// Words of the current language; false (and an empty string) for an unknown id.
	/// </summary>
	public bool GetLocalizedWordsByID(int id, out string words)
	{
		if (GetCurWords().TryGetValue(id, out words) && words != null)
		{
			return true;
		}
		words = string.Empty;
		return false;
	}
	#endregion

	#region Level
	public bool GetLevelInfoByID(int id, ref LevelInfo info)
	{
		LoadConfig();
		foreach (LevelInfo level in m_LevelInfos)
		{
			if (level.ID == id)
			{
				info = level;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The levels of GameInfo.LevelList in its order (ids without a LevelInfo left out).
	/// </summary>
	public List<LevelInfo> getCurLevelListInfos()
	{
		LoadConfig();
		List<LevelInfo> levels = new List<LevelInfo>();
		foreach (int id in m_LevelList)
		{
			LevelInfo info = null;
			if (GetLevelInfoByID(id, ref info))
			{
				levels.Add(info);
			}
		}
		return levels;
	}

	/// <summary>
	/// Id of the level at that index of getCurLevelListInfos; 0 outside the list.
	/// </summary>
	public int GetLevelIDByIndex(int index)
	{
		List<LevelInfo> levels = getCurLevelListInfos();
		if (index >= 0 && index < levels.Count)
		{
			return levels[index].ID;
		}
		return 0;
	}

	public int GetFirstLevelID()
	{
		return GetLevelIDByIndex(0);
	}

	public int GetLastLevelID()
	{
		return GetLevelIDByIndex(getCurLevelListInfos().Count - 1);
	}

	private int GetLevelIndex(int id)
	{
		LoadConfig();
		return m_LevelList.IndexOf(id);
	}

	/// <summary>
	/// True when level a comes before level b in LevelList. b must be in the list; an a outside it
	/// (0 = no level reached yet) counts as before every level.
	/// </summary>
	public bool IsBehindLevel(int a, int b)
	{
		int indexB = GetLevelIndex(b);
		return indexB >= 0 && GetLevelIndex(a) < indexB;
	}

	/// <summary>
	/// A level is cleared when the save got past it (it lies before the furthest level reached) or
	/// its clearance is recorded (per-level death record, written when a level is finished).
	/// </summary>
	public bool IsLevelCleared(int id)
	{
		if (GetLevelIndex(id) < 0)
		{
			return false;
		}

		DataInfo data = GetCurSaveData();
		if (IsBehindLevel(id, data.m_iMaxLevelID))
		{
			return true;
		}

		if (data.DeathInfosMin != null)
		{
			foreach (LevelDeathInfo info in data.DeathInfosMin)
			{
				if (info.LevelID == id)
				{
					return true;
				}
			}
		}
		return false;
	}

	public string[] GetMistList()
	{
		LoadConfig();
		return m_MistList;
	}
	#endregion

	#region Words & Items
	public bool GetWordsInfoByID(int id, out WordsInfo info)
	{
		LoadConfig();
		foreach (WordsInfo words in m_WordsInfos)
		{
			if (words.ID == id)
			{
				info = words;
				return true;
			}
		}
		info = null;
		return false;
	}

	public bool GetWordsSectionInfo(int id, int sectionID, out WordsSectionInfo info)
	{
		WordsInfo words;
		if (GetWordsInfoByID(id, out words) && words.Words != null)
		{
			foreach (WordsSectionInfo section in words.Words)
			{
				if (section.SectionID == sectionID)
				{
					info = section;
					return true;
				}
			}
		}
		info = null;
		return false;
	}

	public bool GetItemInfoByID(int id, ref ItemInfo info)
	{
		LoadConfig();
		foreach (ItemInfo item in m_ItemInfos)
		{
			if (item.ID == id)
			{
				info = item;
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Achievement
	public AchievementInfo[] GetAchievementCfgs()
	{
		LoadConfig();
		return m_AchievementInfos;
	}

	public bool GetAchievementByID(int id, out AchievementInfo info)
	{
		foreach (AchievementInfo achievement in GetAchievementCfgs())
		{
			if (achievement.ID == id)
			{
				info = achievement;
				return true;
			}
		}
		info = null;
		return false;
	}

	/// <summary>
	/// By the platform name (Steam / Rail api name).
	/// </summary>
	public bool GetAchievementByName(string name, ref AchievementInfo info)
	{
		foreach (AchievementInfo achievement in GetAchievementCfgs())
		{
			if (achievement.Name == name)
			{
				info = achievement;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// infos becomes the achievements of that type; false when there is none.
	/// </summary>
	public bool GetAchievementsByType(int type, ref List<AchievementInfo> infos)
	{
		infos = new List<AchievementInfo>();
		foreach (AchievementInfo achievement in GetAchievementCfgs())
		{
			if (achievement.Type == type)
			{
				infos.Add(achievement);
			}
		}
		return infos.Count > 0;
	}

	public bool GetAchievementsByTypeAndSubTypes(int type, int subType, ref List<AchievementInfo> infos)
	{
		infos = new List<AchievementInfo>();
		foreach (AchievementInfo achievement in GetAchievementCfgs())
		{
			if (achievement.Type == type && achievement.SubType == subType)
			{
				infos.Add(achievement);
			}
		}
		return infos.Count > 0;
	}

	public bool GetAchievementByTypeAndValue(int type, int value, ref AchievementInfo info)
	{
		foreach (AchievementInfo achievement in GetAchievementCfgs())
		{
			if (achievement.Type == type && achievement.Value == value)
			{
				info = achievement;
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Save
	public static string GetSaveFilePath()
	{
		return Application.persistentDataPath + m_strSavePath;
	}

	/// <summary>
	/// The save on disk, read anew; null when there is none (or it can't be read).
	/// </summary>
	public DataInfo GetSaveDataByFile()
	{
		string path = GetSaveFilePath();
		if (!File.Exists(path))
		{
			return null;
		}

		try
		{
			return JsonMapper.ToObject<DataInfo>(File.ReadAllText(path));
		}
		catch (JsonException e)
		{
			Debug.LogWarning("T_ConfigMgr: broken save " + path + ": " + e.Message);
			return null;
		}
	}

	private DataInfo GetCurSaveData()
	{
		if (m_SaveData == null)
		{
			m_SaveData = GetSaveDataByFile();
			if (m_SaveData == null)
			{
				m_SaveData = new DataInfo();
			}
		}
		return m_SaveData;
	}

	/// <summary>
	/// Gathers the achievements, counters, per-level records and the item bag into the save and
	/// writes it.
	/// </summary>
	public void SaveData()
	{
		DataInfo info = GetCurSaveData();
		Singleton<T_AchievementMgr>.Instance.updateAchievementData(ref info);
		Singleton<T_AchievementMgr>.Instance.updateDeathInfo(ref info);
		Singleton<T_AchievementMgr>.Instance.updateTimeLasting(ref info);
		Singleton<T_ItemMgr>.Instance.updateBagData(ref info);

		string path = GetSaveFilePath();
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonMapper.ToJson(info));
	}

	/// <summary>
	/// On entering a level: it becomes the current level, and the furthest (and furthest open)
	/// level when it lies further in LevelList; then the save is written.
	/// </summary>
	public void SaveDataOnInit(int levelID)
	{
		DataInfo info = GetCurSaveData();
		info.m_iCurLevelID = levelID;
		if (IsBehindLevel(info.m_iMaxLevelID, levelID))
		{
			info.m_iMaxLevelID = levelID;
		}
		if (IsBehindLevel(info.m_iMaxOpenLevelID, levelID))
		{
			info.m_iMaxOpenLevelID = levelID;
		}
		SaveData();
	}
	#endregion
}
