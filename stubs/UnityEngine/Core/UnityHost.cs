// Stand-in for the Unity engine (UnityEngine): UnityHost is NOT a Unity name. It is the stand-in's
// own host API, with which the example and the tests play Unity's part: run frames, reset the
// scene, build assets (prefabs) and register resources, set the screen and the data folder.
// It also keeps the scene (the live GameObjects) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static class UnityHost
	{
		public const float DefaultFrameTime = 1f / 60f;

		private static List<GameObject> s_objects = new List<GameObject>();
		private static bool s_objectsDirty;
		private static List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		private static int s_assetDepth;

		// Unscaled length of one frame in seconds.
		public static float FrameTime { get; set; } = DefaultFrameTime;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Destroys every scene object at once (no messages) and clears registered resources, input,
		// Time (time 0, timeScale 1, FrameTime 1/60), Screen (1920x1080), the quit flag and the
		// game's layer names. Assets built before stay usable. persistentDataPath is kept.
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
				MarkDestroyed(go);
			s_objects.Clear();
			s_objectsDirty = false;
			s_destroys.Clear();
			s_assetDepth = 0;
			Coroutine.Clear();
			Resources.Clear();
			CrossPlatformInputManager.Reset();
			FrameTime = DefaultFrameTime;
			Time.Reset();
			Screen.Set(1920, 1080);
			QuitRequested = false;
			LayerMask.Reset();
		}

		// One frame: Start of new behaviours, fixed steps (FixedUpdate every Time.fixedDeltaTime of
		// scaled time, then Rigidbody2D forces), Start again for behaviours made meanwhile, Update,
		// coroutines, LateUpdate, end-of-frame Destroy, then this frame's button-downs are cleared.
		// FixedUpdate/Update/LateUpdate only reach behaviours whose Start has run.
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			RunStarts();
			while (Time.BeginFixedStep())
			{
				RunPhase("FixedUpdate");
				foreach (GameObject go in SceneObjects().ToArray())
				{
					foreach (Component c in go.m_components)
					{
						Rigidbody2D body = c as Rigidbody2D;
						if (body != null && go.activeInHierarchy)
							body.ApplyForces();
					}
				}
				Time.EndFixedStep();
				RunStarts();
			}
			RunPhase("Update");
			Coroutine.Tick();
			RunPhase("LateUpdate");
			RunDestroys();
			CrossPlatformInputManager.EndFrame();
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; ++i)
				Step();
		}

		// While open, new GameObjects (and what is added to them, and Instantiate copies) are
		// assets: out of the scene, not found by Find, no messages. Dispose to close.
		public static IDisposable AssetScope()
		{
			++s_assetDepth;
			return new Scope();
		}

		private sealed class Scope : IDisposable
		{
			private bool m_closed;

			public void Dispose()
			{
				if (!m_closed && s_assetDepth > 0)
					--s_assetDepth;
				m_closed = true;
			}
		}

		// Resources.Load(path) returns assets[0]; Load<T>/LoadAll<T> filter by type.
		public static void RegisterResource(string path, params Object[] assets)
		{
			Resources.Register(path, assets);
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.Set(width, height);
		}

		public static void SetPersistentDataPath(string dir)
		{
			Application.SetPersistentDataPath(dir);
		}

		// ---- The scene

		internal static bool InAssetScope { get { return s_assetDepth > 0; } }

		internal static void Register(GameObject go)
		{
			if (!go.m_isAsset)
				s_objects.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			if (s_objectsDirty)
			{
				s_objects.RemoveAll(go => go.m_destroyed);
				s_objectsDirty = false;
			}
			return s_objects;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				foreach (Component c in go.m_components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
						list.Add(mb);
				}
			}
			return list;
		}

		private static bool Runs(MonoBehaviour mb)
		{
			return mb.IsAlive && mb.enabled && mb.m_gameObject.activeInHierarchy;
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 16; ++pass)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.m_awoken || mb.m_started || !Runs(mb))
						continue;
					mb.m_started = true;
					any = true;
					IEnumerator routine = Messages.Call(mb, "Start") as IEnumerator;
					if (routine != null && Runs(mb))
						mb.StartCoroutine(routine);
				}
				if (!any)
					break;
			}
		}

		private static void RunPhase(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_started && Runs(mb))
					Messages.Call(mb, message);
			}
		}

		// ---- Activation

		internal static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (!mb.m_enableSent && Runs(mb))
			{
				mb.m_enableSent = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		// The object just became active (or inactive) in the hierarchy.
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!go.IsLive)
				return;
			if (active)
				Activate(go);
			else
				Deactivate(go);
		}

		// Awake (first time) and OnEnable for each behaviour, parents before children.
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.IsAlive && go.activeInHierarchy)
					AwakeAndEnable(mb);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (child.m_gameObject.m_activeSelf)
					Activate(child.m_gameObject);
			}
		}

		// OnDisable for each enabled behaviour; their coroutines end.
		private static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				Coroutine.StopAll(mb);
				if (mb.m_enableSent)
				{
					mb.m_enableSent = false;
					Messages.Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (child.m_gameObject.m_activeSelf)
					Deactivate(child.m_gameObject);
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (go == null || !go.IsLive || !mb.m_awoken || !go.activeInHierarchy)
				return;
			if (mb.enabled && !mb.m_enableSent)
			{
				mb.m_enableSent = true;
				Messages.Call(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		// ---- Destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
		}

		private static void RunDestroys()
		{
			for (int pass = 0; pass < 16; ++pass)
			{
				List<Object> due = new List<Object>();
				for (int i = s_destroys.Count - 1; i >= 0; --i)
				{
					if (s_destroys[i].Value <= Time.s_time + 1e-5)
					{
						due.Insert(0, s_destroys[i].Key);
						s_destroys.RemoveAt(i);
					}
				}
				if (due.Count == 0)
					break;
				foreach (Object obj in due)
					DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj.IsAlive)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.IsLive && go.activeInHierarchy)
					Deactivate(go);
				if (go.IsLive)
					SendDestroy(go);
				Transform parent = go.m_transform.m_parent;
				if (parent != null)
					parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
				MarkDestroyed(go);
			}
			else if (comp is Transform)
			{
				Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Coroutine.StopAll(mb);
					if (mb.m_enableSent)
					{
						mb.m_enableSent = false;
						Messages.Call(mb, "OnDisable");
					}
					if (mb.m_awoken && comp.m_gameObject.IsLive)
						Messages.Call(mb, "OnDestroy");
				}
				comp.m_gameObject.m_components.Remove(comp);
				comp.m_destroyed = true;
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		// OnDestroy for each behaviour that was awoken, parents before children.
		private static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_awoken && mb.IsAlive)
					Messages.Call(mb, "OnDestroy");
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				SendDestroy(child.m_gameObject);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			foreach (Transform child in go.m_transform.m_children)
				MarkDestroyed(child.m_gameObject);
			s_objectsDirty = true;
		}
	}
}
