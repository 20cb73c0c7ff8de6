// 发行平台
public enum ePlatformSDKType
{
	/// <summary>
	/// E_PLATFORM_NULL is 0, so a field that is never assigned reads as it.
	/// </summary>
	E_PLATFORM_NULL,
	E_PLATFORM_RAIL,
	E_PLATFORM_STEAM,
}
