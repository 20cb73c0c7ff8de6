/*
 * Plain data records with public fields and no behavior, most marked Serializable so Unity can
 * fill them from stored data. Several records nest inside others. AchievementInfo holds
 * ItemMaterial pairs. DataInfo holds BagItem, LevelDeathInfo and LevelTimeLastingInfo arrays.
 * LevelInfo holds camera boundary and position records. WordsInfo holds sections that hold content
 * IDs.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemMaterial
{
	public int ID;
	public int Count;
}

[Serializable]
public class AchievementInfo
{
	public int ID;
	public int Type;
	public int SubType;
	public int DisplayNameID;		
	public int DisplayDescID;
	public int Value;
	/// <summary>
	/// Each ItemMaterial pairs an item ID with a Count; the array is null until something assigns
	/// it.
	/// </summary>
	public ItemMaterial[] Items;

	public string Name;
	public bool IsInProgress;

	/// <summary>
	/// Leaves every field at its default: zero for ints, false for bools, null for strings and the
	/// array.
	/// </summary>
	public AchievementInfo()
	{
	}
}

[Serializable]
public class DataInfo
{
	public int m_iCurLevelID;
	public int m_iMaxOpenLevelID;
	public int m_iMaxLevelID;

	public string m_strFinishedAchievements;

	public string m_strClearedMistLevels;

	public int m_iDeathCnt;
	public int m_iDeathByFallCnt;
	public int m_iDeathByTrapCnt;
	public int m_iDeathByMonsterCnt;

	public int m_iTriggerBedCnt;
	public int m_iTriggerBookCnt;
	public int m_iTriggerMirrorCnt;
	public int m_iTriggerBearCnt;

	public BagItem[] Items;

	/// <summary>
	/// Each entry pairs a LevelID with a Count, and the Min and Max arrays are kept as separate
	/// lists of such pairs.
	/// </summary>
	public LevelDeathInfo[] DeathInfosMin;
	public LevelDeathInfo[] DeathInfosMax;

	/// <summary>
	/// Same layout as the death arrays, but each LevelID is paired with Times instead of Count.
	/// </summary>
	public LevelTimeLastingInfo[] TimeLastingInfosMin;
	public LevelTimeLastingInfo[] TimeLastingInfosMax;
}

[Serializable]
public class BagItem
{
	public int m_iID;
	public int m_iCnt;
}

[Serializable]
public class LevelDeathInfo
{
	public int LevelID;
	public int Count;
}

[Serializable]
public class LevelTimeLastingInfo
{
	public int LevelID;
	public int Times;
}


public class GameInfo
{
	public int DefaultLevelID;
	public string DefaultBGMusic;
	public string LevelList;
	public string MistList;
}

[Serializable]
public class LevelInfo
{
	public int ID;
	public string BGMusic;
	public string BGAmbient;
	public string LevelName;
	public int LevelPicIndex;

	public bool IsLightDec;
	public bool IsUseFog;
	public string FogPicName;
	/// <summary>
	/// These initializers set the values a new instance starts with, for example LightCnt 3,
	/// BaseMaskRate 100 and PlayerScale 0.5, unless loaded data replaces them.
	/// </summary>
	public int LightCnt = 3;
	public int BaseMaskRate = 100;
	public bool HasShadow;
	public bool IsTwirl = true;
	public float PlayerScale = 0.5f;
	public float AmbientIntensity = 3f;
	public float AmbientIntensityMin = 2.5f;
	public float BloomIntensity = 0.5f;
	
	public bool IsCameraFollow;
	public bool IsPerspectiveCamera;

	public int TipsID;

	public int DramaTitleID;

	public int DramaID;

	public int DefaultPlayerLightPoints = 150;
	
	/// <summary>
	/// Both camera records are nested class instances, so each can be null when nothing assigns it.
	/// </summary>
	public CameraFollowBoundaryInfo CameraFollowBoundary;
	
	public CameraFollowPos CameraFollowPos;
}

[Serializable]
public class LevelDescInfo
{
	public int ID;
	public string Desc;
}

[Serializable]
public class CameraFollowBoundaryInfo
{
	public float BoundaryLeftX;
	public float BoundaryRightX;
	public float BoundaryTopY;
	public float BoundaryBottonY;
}

[Serializable]
public class CameraFollowPos
{
	public float PosX;
	public float PosY;
	public float PosZ;
}

[Serializable]
public class WordsInfo
{
	public int ID;
	/// <summary>
	/// Words nests two levels deep: each WordsSectionInfo carries its own Contents array, and each
	/// content entry holds only an ID.
	/// </summary>
	public WordsSectionInfo[] Words;
	public int InterruptWordsID;
}

[Serializable]
public class WordsSectionInfo
{
	public int SectionID;
	public bool TriggerTarget;
	public bool LockInput;
	/// <summary>
	/// An array, so one section can list several item IDs.
	/// </summary>
	public int[] NeedItemID;
	public string SoundName;
	public WordsDescInfo[] Contents;
}

[Serializable]
public class WordsDescInfo
{
	public int ID;
}

[Serializable]
public class ItemInfo
{
	public int ID;
	public string Name;
	public string Desc;
	public bool IsUnique;
	public string IconPicName;
	public int IconPicIndex;
}

[Serializable]
public class RailAchievementInfo
{
	public string name;
	public string description;
	public string display_name;
	/// <summary>
	/// Counts and indexes here are uint, so they cannot go below zero; cur_value and unlock_value
	/// sit alongside is_process.
	/// </summary>
	public uint achieved;
	public uint achieved_time;
	public uint icon_index;
	public string icon_url;
	public string unachieved_icon_url;

	public bool is_process;
	public uint cur_value;
	public uint unlock_value;
}
