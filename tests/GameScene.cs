using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh stand-in scene with the example's prefabs, empty platform backends,
// a temp save folder and the game's log captured.
public abstract class GameScene : IDisposable
{
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter Log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected GameScene()
	{
		UnityHost.Reset();
		AkSoundEngine.HostReset();
		Steamworks.SteamBackend.Reset();
		RailSDK.RailStub.Reset();
		UnityHost.SetPersistentDataPath(DataDir);
		Console.SetOut(Log);
		GamePrefabs.RegisterAll();
	}

	public virtual void Dispose()
	{
		Console.SetOut(m_console);
		UnityHost.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}

	// The boot scene as the example builds it; its Start runs on the first frame.
	protected T_GameMgr Boot(ePlatformSDKType platform = ePlatformSDKType.E_PLATFORM_NULL, string language = null)
	{
		T_GameMgr mgr = Program.BuildBootScene(platform, language);
		Program.SeedPlatform(platform);
		return mgr;
	}

	// Boots through the splash and waits for the first level, then loads `levelID` if another.
	protected T_GameMgr StartAtLevel(int levelID = 0, ePlatformSDKType platform = ePlatformSDKType.E_PLATFORM_NULL)
	{
		T_GameMgr mgr = Boot(platform);
		mgr.m_bSplashWithWarning = false;
		for (int i = 0; i < 600 && T_LevelMgr.m_playerInst == null; i++)
			Frames();
		Assert.NotNull(T_LevelMgr.m_playerInst);
		if (levelID != 0 && levelID != mgr.getCurLevelID())
			LoadLevel(levelID);
		return mgr;
	}

	protected void LoadLevel(int levelID)
	{
		Singleton<T_GameMgr>.Instance.LoadLevelByID(levelID);
		Frames(3);
		Assert.Equal(levelID, Singleton<T_GameMgr>.Instance.getCurLevelID());
	}

	// Frames as the example runs them: the engine's frame, then the animation ends.
	protected static void Frames(int count = 1)
	{
		for (int i = 0; i < count; i++)
			Program.Frame();
	}

	protected static void Seconds(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / UnityHost.FrameTime) + 1);
	}

	protected static void Press(string button, int frames = 1)
	{
		CrossPlatformInputManager.SetButtonDown(button);
		Frames(frames);
		CrossPlatformInputManager.SetButtonUp(button);
	}

	// Frames until `done` or `seconds` have passed; whether `done` came.
	protected static bool WaitFor(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / UnityHost.FrameTime && !done(); i++)
			Frames();
		return done();
	}

	// The player's x velocity after Horizontal is held for three frames (read as it is let go).
	protected static float PlayerSpeedWithInput()
	{
		CrossPlatformInputManager.SetAxis("Horizontal", 1f);
		Frames(3);
		CrossPlatformInputManager.SetAxis("Horizontal", 0f);
		return T_LevelMgr.m_playerInst.GetComponent<Rigidbody2D>().velocity.x;
	}

	// A role's collider (the BoxCollider2D on its PosAndScale); null while the role is inactive.
	protected static Collider2D RoleCollider(GameObject role)
	{
		return role.GetComponentInChildren<Collider2D>();
	}

	protected static Collider2D PlayerCollider()
	{
		return RoleCollider(T_LevelMgr.m_playerInst);
	}

	// An object of the current level, by name or path below the level.
	protected static GameObject LevelPart(string path)
	{
		return T_LevelMgr.m_levelInst.transform.Find(path).gameObject;
	}

	// A new empty object in the current level at (x, y).
	protected static GameObject NewLevelPiece(string name, float x = 0f, float y = 0f)
	{
		return GamePrefabs.Node(name, T_LevelMgr.m_levelInst, x, y);
	}

	// The shown UI panel `name`, or null.
	protected static UIBaseController Panel(string name)
	{
		return Singleton<T_UIMgr>.Instance.GetPanel(name);
	}

	// Localized words of the current language; the id must be in the table.
	protected static string Words(int id)
	{
		string words;
		Assert.True(Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(id, out words));
		return words;
	}

	// How many times the sound event `name` has been posted.
	protected static int Posted(string name)
	{
		return AkSoundEngine.Posted.Count(n => n == name);
	}

	// Scripts that throw are logged and the frame goes on, as in Unity: a test checks the log.
	protected void AssertNoErrors()
	{
		string log = Log.ToString();
		Assert.DoesNotContain("Exception: ", log);
		Assert.DoesNotContain("Error: ", log);
	}
}
