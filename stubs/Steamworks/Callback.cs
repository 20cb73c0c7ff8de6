// Stand-in for Steamworks.NET's Callback<T> (Steamworks): a handler for one callback struct,
// called by SteamAPI.RunCallbacks until disposed.
using System.Collections.Generic;

namespace Steamworks
{
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		static List<Callback<T>> s_registered = new List<Callback<T>>();

		DispatchDelegate m_Func;
		int m_iGeneration;

		public static Callback<T> Create(DispatchDelegate func)
		{
			Callback<T> callback = new Callback<T>();
			callback.m_Func = func;
			callback.m_iGeneration = SteamBackend.s_iGeneration;
			s_registered.Add(callback);
			return callback;
		}

		public void Dispose()
		{
			s_registered.Remove(this);
		}

		internal static void Dispatch(T param)
		{
			foreach (Callback<T> callback in s_registered.ToArray())
			{
				// a handler may dispose a later one; those left over from before a host Reset are dropped
				if (callback.m_iGeneration != SteamBackend.s_iGeneration)
					s_registered.Remove(callback);
				else if (s_registered.Contains(callback))
					callback.m_Func(param);
			}
		}
	}
}
