// Stand-in for the Wwise Unity integration's AkSoundEngine (global namespace). Nothing is heard:
// each post gets a new playing id and is recorded as playing until stopped. A post fails
// (AK_INVALID_PLAYING_ID, 0) from a game object never registered or destroyed, or before any bank
// is loaded. Events have no length here, so one-shots stay in Playing until StopAll.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
	// host-visible record (stand-in's own): playing id -> event name, in post order
	public static readonly SortedDictionary<uint, string> Playing = new SortedDictionary<uint, string>();
	// every successful post's event name, in order
	public static readonly List<string> Posted = new List<string>();

	static List<GameObject> s_registered = new List<GameObject>();
	static uint s_lastPlayingID;

	/// <summary>
	/// Host API: forgets registrations, banks and the record (ids keep counting up).
	/// </summary>
	public static void HostReset()
	{
		s_registered.Clear();
		Playing.Clear();
		Posted.Clear();
		AkBankManager.LoadedBanks.Clear();
	}

	public static void RegisterGameObj(GameObject gameObject)
	{
		if (gameObject != null && !s_registered.Contains(gameObject))
			s_registered.Add(gameObject);
	}

	public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
	{
		if (in_gameObjectID == null || !s_registered.Contains(in_gameObjectID) || AkBankManager.LoadedBanks.Count == 0)
			return 0;
		uint id = ++s_lastPlayingID;
		Playing[id] = in_pszEventName;
		Posted.Add(in_pszEventName);
		return id;
	}

	/// <summary>
	/// The fade time is ignored: the event stops at once.
	/// </summary>
	public static void StopPlayingID(uint in_playingID, int in_uTransitionDuration)
	{
		Playing.Remove(in_playingID);
	}

	public static void StopAll()
	{
		Playing.Clear();
	}
}
