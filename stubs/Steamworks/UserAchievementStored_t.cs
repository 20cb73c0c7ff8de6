// Stand-in for Steamworks.NET's UserAchievementStored_t callback (Steamworks), posted by
// StoreStats for each newly unlocked achievement and by IndicateAchievementProgress.
namespace Steamworks
{
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}
}
