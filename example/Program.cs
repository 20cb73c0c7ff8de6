// The start: the host's part of what Unity did for the game. It builds the boot scene, registers
// the prefabs (GamePrefabs), runs one frame per stdin line, plays the animation ends the animator
// would send and prints a status line after each input line. The tests reuse these helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	// Clip lengths (game time) of the animations whose ends the game waits for.
	public const float ClipSeconds = 2.0f;
	public const float DeathMovieSeconds = 1.0f;

	static readonly string[] s_panels = { "Hud", "Tips", "Cinematic", "PanelMain", "PanelLevelSelect", "FullScreenTips", "FullScreenDrama" };
	static Dictionary<Component, float> s_clips = new Dictionary<Component, float>();

	public static int Main(string[] args)
	{
		string platform = "none";
		string language = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform" && i + 1 < args.Length) platform = args[++i];
			else if (args[i] == "--lang" && i + 1 < args.Length) language = args[++i];
			else if (args[i] == "--data" && i + 1 < args.Length) UnityHost.SetPersistentDataPath(args[++i]);
			else { Console.Error.WriteLine("usage: Example [--platform none|steam|rail] [--lang CHN|INT] [--data DIR] < input"); return 2; }
		}
		ePlatformSDKType type;
		switch (platform)
		{
			case "none": type = ePlatformSDKType.E_PLATFORM_NULL; break;
			case "steam": type = ePlatformSDKType.E_PLATFORM_STEAM; break;
			case "rail": type = ePlatformSDKType.E_PLATFORM_RAIL; break;
			default: Console.Error.WriteLine("unknown platform: " + platform); return 2;
		}

		GamePrefabs.RegisterAll();
		BuildBootScene(type, language);
		SeedPlatform(type);

		string line;
		while (!UnityHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			RunLine(line);
			Console.WriteLine(StatusLine());
		}
		return 0;
	}

	// The boot scene as Unity loads it: the main camera and the object carrying T_GameMgr.
	public static T_GameMgr BuildBootScene(ePlatformSDKType platform, string language)
	{
		GameObject cam = new GameObject("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<CameraAdjust>();
		cam.AddComponent<TwirlAnim>().enabled = false;
		cam.AddComponent<UnityStandardAssets.ImageEffects.Twirl>().enabled = false;
		cam.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();

		GameObject boot = new GameObject("GameMgr");
		T_GameMgr mgr = boot.AddComponent<T_GameMgr>();
		mgr.m_ePlatformSDKType = platform;
		if (language != null)
			mgr.m_strLanguage = language;
		return mgr;
	}

	// The partner backend defines the game's stats and achievements, as the store would.
	public static void SeedPlatform(ePlatformSDKType platform)
	{
		if (platform == ePlatformSDKType.E_PLATFORM_NULL)
			return;
		List<string> stats = new List<string> {
			T_AchievementMgr.STATS_DEATH_CNT_FALL, T_AchievementMgr.STATS_DEATH_CNT_TRAP, T_AchievementMgr.STATS_DEATH_CNT_MONSTER,
			T_AchievementMgr.STATS_DEATH_CNT_ALL, T_AchievementMgr.STATS_TRIGGER_BED_CNT, T_AchievementMgr.STATS_MAX_LEVEL };
		// the per-level min/max records default to -1 (no record yet), the rest to 0
		int counters = stats.Count;
		foreach (LevelInfo level in Singleton<T_ConfigMgr>.Instance.getCurLevelListInfos())
		{
			stats.Add(T_AchievementMgr.STATS_DEATH_CNT_MIN + level.ID);
			stats.Add(T_AchievementMgr.STATS_DEATH_CNT_MAX + level.ID);
			stats.Add(T_AchievementMgr.STATS_CLEARANCE_TIME_MIN + level.ID);
			stats.Add(T_AchievementMgr.STATS_CLEARANCE_TIME_MAX + level.ID);
		}
		for (int i = 0; i < stats.Count; i++)
		{
			int value = i < counters ? 0 : -1;
			if (platform == ePlatformSDKType.E_PLATFORM_STEAM) Steamworks.SteamBackend.DefineStat(stats[i], value);
			else RailSDK.RailStub.DefineStat(stats[i], value);
		}
		foreach (AchievementInfo info in Singleton<T_ConfigMgr>.Instance.GetAchievementCfgs())
		{
			if (platform == ePlatformSDKType.E_PLATFORM_STEAM) Steamworks.SteamBackend.DefineAchievement(info.Name);
			else RailSDK.RailStub.DefineAchievement(info.Name, false, 0, info.IsInProgress ? (uint)info.Value : 0);
		}
	}

	// One input line: its buttons go down at its first frame and up after its last; "Name=v" sets
	// and holds an axis; "wait N" makes the line last N frames.
	public static void RunLine(string line)
	{
		string[] tokens = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		List<string> buttons = new List<string>();
		int frames = 1;
		for (int i = 0; i < tokens.Length; i++)
		{
			string tok = tokens[i];
			int eq = tok.IndexOf('=');
			if (tok == "wait" && i + 1 < tokens.Length)
				frames = int.Parse(tokens[++i], CultureInfo.InvariantCulture);
			else if (eq > 0)
				CrossPlatformInputManager.SetAxis(tok.Substring(0, eq), float.Parse(tok.Substring(eq + 1), CultureInfo.InvariantCulture));
			else
			{
				CrossPlatformInputManager.SetButtonDown(tok);
				buttons.Add(tok);
			}
		}
		for (int f = 0; f < frames && !UnityHost.QuitRequested; f++)
			Frame();
		foreach (string b in buttons)
			CrossPlatformInputManager.SetButtonUp(b);
	}

	public static void Frame()
	{
		UnityHost.Step();
		PlayAnimationEnds();
	}

	// What the animator would report. An active AnimationEndMsg under the splash canvas or the
	// level plays its clip (held while its animator's bStart is set, as the achievement pop-up is
	// until bShowEnd) and gets OnAnimationEnd after ClipSeconds; a corpse whose animator is bDying
	// gets onDeathMovieEnded after DeathMovieSeconds.
	public static void PlayAnimationEnds()
	{
		List<Component> playing = new List<Component>();
		foreach (GameObject root in new GameObject[] { T_SplashMgr.m_canvas, T_LevelMgr.m_levelInst })
		{
			if (root == null) continue;
			foreach (AnimationEndMsg msg in root.GetComponentsInChildren<AnimationEndMsg>())
			{
				Animator anim = msg.GetComponent<Animator>();
				if (msg.enabled && (anim == null || !anim.GetBool("bStart")))
					playing.Add(msg);
			}
		}
		foreach (GameObject corpse in new GameObject[] { T_LevelMgr.m_playerDeathInst, T_LevelMgr.m_shadowDeathInst })
		{
			if (corpse == null) continue;
			foreach (PlayerDeathController death in corpse.GetComponentsInChildren<PlayerDeathController>())
			{
				Animator anim = death.GetComponent<Animator>();
				if (anim != null && anim.GetBool("bDying"))
					playing.Add(death);
			}
		}

		Dictionary<Component, float> next = new Dictionary<Component, float>();
		List<Component> ended = new List<Component>();
		foreach (Component c in playing)
		{
			if (next.ContainsKey(c)) continue;
			float t;
			s_clips.TryGetValue(c, out t);
			t += Time.deltaTime;
			if (t >= (c is PlayerDeathController ? DeathMovieSeconds : ClipSeconds))
				ended.Add(c);
			else
				next[c] = t;
		}
		s_clips = next;
		foreach (Component c in ended)
		{
			if (c != null)
				c.gameObject.SendMessage(c is PlayerDeathController ? "onDeathMovieEnded" : "OnAnimationEnd");
		}
	}

	// level, open panels (or the splash), both roles' position and velocity, the panels' texts and bars
	public static string StatusLine()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("[status] t=").Append(F(Time.time)).Append(" level=").Append(Singleton<T_GameMgr>.Instance.getCurLevelID());
		if (T_SplashMgr.m_canvas != null)
		{
			sb.Append(" splash=");
			sb.Append(T_SplashMgr.m_warning != null && T_SplashMgr.m_warning.gameObject.activeInHierarchy ? "warning" :
				T_SplashMgr.m_opening != null && T_SplashMgr.m_opening.gameObject.activeInHierarchy ? "logo" : "-");
		}
		if (T_LevelMgr.m_levelInst != null)
		{
			List<string> open = new List<string>();
			List<string> texts = new List<string>();
			foreach (string name in s_panels)
			{
				UIBaseController panel = Singleton<T_UIMgr>.Instance.GetPanel(name);
				if (panel == null) continue;
				open.Add(name);
				foreach (Text txt in panel.GetComponentsInChildren<Text>())
				{
					if (txt.enabled && !string.IsNullOrEmpty(txt.text))
						texts.Add(txt.name + "=\"" + txt.text.Replace("\n", "\\n") + "\"");
				}
				foreach (Slider bar in panel.GetComponentsInChildren<Slider>())
					texts.Add(bar.name + "=" + F(bar.value));
			}
			sb.Append(" panels=[").Append(string.Join(",", open)).Append("]");
			AppendRole(sb, "player", T_LevelMgr.m_playerInst);
			AppendRole(sb, "shadow", T_LevelMgr.m_shadowInst);
			sb.Append(" texts: ").Append(string.Join(" ", texts));
		}
		return sb.ToString();
	}

	static void AppendRole(StringBuilder sb, string label, GameObject role)
	{
		if (role == null) return;
		Vector3 p = role.transform.position;
		sb.Append(' ').Append(label).Append(role.activeInHierarchy ? "=(" : "(hidden)=(").Append(F(p.x)).Append(',').Append(F(p.y)).Append(')');
		Rigidbody2D body = role.GetComponent<Rigidbody2D>();
		if (body != null)
			sb.Append(" v=(").Append(F(body.velocity.x)).Append(',').Append(F(body.velocity.y)).Append(')');
	}

	static string F(float v)
	{
		return v.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
