// Stand-in for Steamworks.NET's EResult (Steamworks): the results the Steam stand-in reports.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
	}
}
