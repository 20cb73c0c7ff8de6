// Host API of the Rail stand-in (not part of the Rail SDK): seeds and reads the in-memory
// platform of stubs/RailWarpper.c through its own exports (rail_stub_*). Tests and the example
// call these; the game does not.
using System.Runtime.InteropServices;

namespace RailSDK
{
	public static class RailStub
	{
		[DllImport("RailWarpper", EntryPoint = "rail_stub_reset")]
		static extern void rail_stub_reset();
		[DllImport("RailWarpper", EntryPoint = "rail_stub_define", CharSet = CharSet.Ansi)]
		static extern int rail_stub_define(string kind, string name, long value, uint cur_value, uint unlock_value);
		[DllImport("RailWarpper", EntryPoint = "rail_stub_post_state")]
		static extern void rail_stub_post_state(ERailSystemState state);
		[DllImport("RailWarpper", EntryPoint = "rail_stub_get_stat", CharSet = CharSet.Ansi)]
		static extern int rail_stub_get_stat(string name, out int value);
		[DllImport("RailWarpper", EntryPoint = "rail_stub_get_achievement", CharSet = CharSet.Ansi)]
		static extern int rail_stub_get_achievement(string name, out int achieved, out uint cur_value, out uint unlock_value);
		[DllImport("RailWarpper", EntryPoint = "rail_stub_initialized")]
		static extern int rail_stub_initialized();

		/// <summary>A fresh signed-in client: player "RailPlayer" id 10001, no stats or achievements, no events or registrations, not initialised.</summary>
		public static void Reset()
		{
			rail_stub_reset();
		}

		/// <summary>Defines (or overwrites) a stat on the platform with its stored value.</summary>
		public static void DefineStat(string name, int value)
		{
			rail_stub_define("stat", name, value, 0, 0);
		}

		/// <summary>Defines (or overwrites) an achievement; unlockValue > 0 makes it a progress achievement.</summary>
		public static void DefineAchievement(string name, bool achieved, uint curValue = 0, uint unlockValue = 0)
		{
			rail_stub_define("achievement", name, achieved ? 1 : 0, curValue, unlockValue);
		}

		/// <summary>false: Initial fails as with no Rail client running.</summary>
		public static void SetInitialResult(bool ok)
		{
			rail_stub_define("initial", null, ok ? 1 : 0, 0, 0);
		}

		/// <summary>The platform changes state: queues kRailEventSystemStateChanged for the next RailFireEvents.</summary>
		public static void PostSystemState(ERailSystemState state)
		{
			rail_stub_post_state(state);
		}

		/// <summary>Stored (uploaded) value of a stat; false when it is not defined.</summary>
		public static bool GetStat(string name, out int value)
		{
			return rail_stub_get_stat(name, out value) != 0;
		}

		/// <summary>Stored (uploaded) state of an achievement and its progress; false when it is not defined.</summary>
		public static bool GetAchievement(string name, out bool achieved, out uint curValue, out uint unlockValue)
		{
			int a;
			bool ok = rail_stub_get_achievement(name, out a, out curValue, out unlockValue) != 0;
			achieved = a != 0;
			return ok;
		}

		/// <summary>True between a successful Initial and RailFinalize.</summary>
		public static bool Initialized
		{
			get { return rail_stub_initialized() != 0; }
		}
	}
}
