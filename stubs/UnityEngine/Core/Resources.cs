// Stand-in for the Unity engine (UnityEngine): Resources. Prefabs, sprites and other editor
// assets are registered by the host (UnityHost.RegisterResource); TextAssets are read from the
// files <program folder>/Resources/<path>.json|.txt|.bytes. An unregistered path that is no file
// gives a blank placeholder GameObject asset named after the path's last part (missing art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		private static readonly string[] s_textExtensions = { ".json", ".txt", ".bytes" };

		private static Dictionary<string, Object[]> s_registered = new Dictionary<string, Object[]>(StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = Normalize(path);
			Object[] assets;
			if (s_registered.TryGetValue(key, out assets))
			{
				foreach (Object a in assets)
				{
					if (a != null && systemTypeInstance.IsInstanceOfType(a))
						return a;
				}
			}
			Object loaded;
			if (s_loaded.TryGetValue(key, out loaded) && systemTypeInstance.IsInstanceOfType(loaded))
				return loaded;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(key);
				if (file != null)
					return s_loaded[key] = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && !s_loaded.ContainsKey(key))
			{
				using (UnityHost.AssetScope())
					return s_loaded[key] = new GameObject(key.Substring(key.LastIndexOf('/') + 1));
			}
			return null;
		}

		// The registered assets of that type at the path or under it (path as a folder).
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string key = Normalize(path);
			List<T> list = new List<T>();
			foreach (KeyValuePair<string, Object[]> entry in s_registered)
			{
				if (!entry.Key.Equals(key, StringComparison.OrdinalIgnoreCase)
					&& !entry.Key.StartsWith(key + "/", StringComparison.OrdinalIgnoreCase))
					continue;
				foreach (Object a in entry.Value)
				{
					T t = a as T;
					if (t != null)
						list.Add(t);
				}
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Register(string path, Object[] assets)
		{
			s_registered[Normalize(path)] = (Object[])assets.Clone();
		}

		internal static void Clear()
		{
			s_registered.Clear();
			s_loaded.Clear();
		}

		private static string Normalize(string path)
		{
			return (path ?? "").Replace('\\', '/').Trim().Trim('/');
		}

		// <program folder>/Resources/<path>.<ext>; letter case is not required to match.
		private static string FindFile(string key)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = key.Split('/');
			for (int i = 0; i < parts.Length - 1; ++i)
			{
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
				if (dir == null)
					return null;
			}
			if (!Directory.Exists(dir))
				return null;
			string[] files = Directory.GetFiles(dir);
			foreach (string ext in s_textExtensions)
			{
				string file = Match(files, parts[parts.Length - 1] + ext);
				if (file != null)
					return file;
			}
			return null;
		}

		private static string Match(string[] entries, string name)
		{
			string found = null;
			foreach (string e in entries)
			{
				string n = Path.GetFileName(e);
				if (n == name)
					return e;
				if (found == null && n.Equals(name, StringComparison.OrdinalIgnoreCase))
					found = e;
			}
			return found;
		}
	}
}
