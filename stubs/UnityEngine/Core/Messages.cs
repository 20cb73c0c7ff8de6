// Stand-in for the Unity engine (UnityEngine): how the engine finds and calls script methods by
// name (engine messages and SendMessage). Exceptions thrown by a script are logged, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		// The methods of that name with zero or one parameter, from the most derived class that
		// declares one (private and inherited ones included).
		private static MethodInfo[] Lookup(Type type, string name)
		{
			MethodInfo[] found;
			if (s_cache.TryGetValue((type, name), out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
				}
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			s_cache[(type, name)] = found;
			return found;
		}

		// An engine message without parameters (Awake, Start, Update, ...); returns its result.
		internal static object Call(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Lookup(mb.GetType(), name))
			{
				if (m.GetParameters().Length == 0)
					return Invoke(m, mb, null);
			}
			return null;
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.IsAlive)
					continue;
				MethodInfo[] methods = Lookup(mb.GetType(), name);
				MethodInfo noArg = null, oneArg = null;
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						noArg = m;
					else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
						oneArg = m;
				}
				if (value != null && oneArg != null)
					Invoke(oneArg, mb, new object[] { value });
				else if (noArg != null)
					Invoke(noArg, mb, null);
				else if (oneArg != null)
					Invoke(oneArg, mb, new object[] { null });
				else if (methods.Length > 0)
					Debug.LogError("SendMessage " + name + ": " + mb.GetType().Name + "." + name + " can't take " + (value == null ? "no argument" : value.GetType().Name));
				else
					continue;
				received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		private static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
