// Stand-in for the Rail SDK's ERailEventID (RailSDK): the events T_RailMgr registers, numbered as in stubs/RailWarpper.c.
namespace RailSDK
{
	public enum ERailEventID
	{
		kRailEventSystemStateChanged = 1,
		kRailEventAchievementPlayerAchievementReceived = 2,
		kRailEventAchievementPlayerAchievementStored = 3,
		kRailEventStatsPlayerStatsReceived = 4,
		kRailEventStatsPlayerStatsStored = 5,
	}
}
