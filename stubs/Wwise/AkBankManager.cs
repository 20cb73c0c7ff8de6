// Stand-in for the Wwise Unity integration's AkBankManager (global namespace): records the
// sound banks loaded; AkSoundEngine.PostEvent needs one.
using System.Collections.Generic;

public static class AkBankManager
{
	// host-visible: names of the loaded banks (stand-in's own)
	public static readonly List<string> LoadedBanks = new List<string>();

	public static void LoadBank(string name, bool decodeBank, bool saveDecodedBank)
	{
		if (!LoadedBanks.Contains(name))
			LoadedBanks.Add(name);
	}
}
