// Stand-in for Steamworks.NET's AppId_t (Steamworks), returned by SteamUtils.GetAppID.
namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}
	}
}
