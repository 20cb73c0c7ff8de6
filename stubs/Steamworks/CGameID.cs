// Stand-in for Steamworks.NET's CGameID (Steamworks): the game id of an app (app id, no mod),
// compared by T_SteamMgr with the callbacks' m_nGameID.
namespace Steamworks
{
	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(AppId_t nAppID)
		{
			m_GameID = nAppID.m_AppId;
		}

		public static explicit operator ulong(CGameID that)
		{
			return that.m_GameID;
		}
	}
}
