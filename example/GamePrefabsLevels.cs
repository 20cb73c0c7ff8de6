// Stands in for the game's editor assets: the level prefabs "Prefabs/Level/" + LevelName of the
// configured levels (src/Resources/Config/LevelInfo.json), see GamePrefabs.cs.
using UnityEngine;

public static partial class GamePrefabs
{
	// Layout shared by the levels: the ground (layer MiddleClip) has its top at y 0 and its
	// bottom at y -1; the player stands on top, the shadow hangs under it. Spawn points and doors
	// are placed so the role's GroundCheck (RoleFeet times LevelInfo.PlayerScale from the root)
	// touches the ground.
	public const float GroundTop = 0f;
	public const float GroundBottom = -1f;
	public const float SpawnX = -6f;
	public const float DoorX = 8f;

	public static float PlayerY(float scale) { return GroundTop + RoleFeet * scale; }
	public static float ShadowY(float scale) { return GroundBottom - RoleFeet * scale; }

	// The level prefab of a LevelInfo.ID (named its LevelName), or null for an unknown id.
	public static GameObject BuildLevel(int id)
	{
		switch (id)
		{
			case 10000: return BuildLevel10000();
			case 11000: return BuildLevel11000();
			case 2010: return BuildLevel2010();
			case 20000: return BuildLevel20000();
			case 20500: return BuildLevel20500();
			case 20501: return BuildLevel20501();
			default: return null;
		}
	}

	// The room: the player sits at the start (Lv10000Controller), one lamp, the player's door.
	public static GameObject BuildLevel10000()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.5f;
			GameObject root = LevelRoot("Level_10000", s, false);
			Doors(root, s, false);
			Lamp(root, 0f, PlayerY(s), true);
			root.AddComponent<Lv10000Controller>();
			return root;
		}
	}

	// Fog and shadow: a lamp lit by holding Trigger, the Lamp item (1) to pick up, the credits
	// and then the Closet (Lv11000Controller).
	public static GameObject BuildLevel11000()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.5f;
			GameObject root = LevelRoot("Level_11000", s, true);
			Doors(root, s, true);
			Lamp(root, 0f, PlayerY(s), false);

			GameObject lamp = Node("Lamp", root, -3f, PlayerY(s));
			AddSprite(lamp);
			Box(lamp, 0.5f, 0.5f, true);
			lamp.AddComponent<TriggleCollection>().m_iItemID = 1;
			lamp.AddComponent<InitItemState>().m_iItemID = 1;

			GameObject closet = Node("Closet", root, 4f, PlayerY(s));
			AddSprite(closet);

			Lv11000Controller c = root.AddComponent<Lv11000Controller>();
			c.m_aCreditsIDs = new int[] { 4001, 4002 };
			c.m_closet = closet.transform;
			return root;
		}
	}

	// The tree (follow camera, light drain): GrowTrigger grows the tree (tree camera), then
	// TriggerCollectionG/TrailTrigger rides the player along Trail/Player_trail (trail camera);
	// both cameras' CameraTree report to the level (Lv2010Controller).
	public static GameObject BuildLevel2010()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.5f;
			GameObject root = LevelRoot("Level_2010", s, false);
			Doors(root, s, false);
			Lamp(root, -2f, PlayerY(s), true);

			GameObject sprout = Node("sproutAnim", root, 2f, PlayerY(s));
			AddSprite(sprout);
			sprout.AddComponent<Animator>();

			GameObject tree = Node("Tree_anim", root, 2f, 3f);
			AddSprite(tree);
			tree.AddComponent<Animator>();
			tree.SetActive(false);

			GameObject trail = Node("Trail", root, 6f, 3f);
			trail.AddComponent<Animator>();
			Node("Player_trail", trail);
			trail.SetActive(false);

			GameObject treeCamera = SceneCamera("TreeCamera", root, 2f, 3f);
			GameObject trailCamera = SceneCamera("TrailCamera", root, 8f, 3f);

			GameObject steps = Node("BouncySteps", root, 12f, 2f);
			GameObject step = Node("BouncyStep", steps);
			step.layer = Layer("PlatformPlayer");
			AddSprite(step);
			Box(step, 2f, 0.5f, false);
			step.AddComponent<BouncyStep>();

			GameObject grow = Node("GrowTrigger", root, 2f, PlayerY(s));
			Box(grow, 1f, 2f, true);
			LevelTriggerObj growTrigger = grow.AddComponent<LevelTriggerObj>();
			growTrigger.m_triggerTarget = root.transform;
			growTrigger.m_bTriggerOnce = true;

			GameObject collections = Node("TriggerCollectionG", root);
			GameObject trailGo = Node("TrailTrigger", collections, 6f, PlayerY(s));
			Box(trailGo, 1f, 2f, true);
			trailGo.AddComponent<LevelTriggerObj>().m_triggerTarget = root.transform;
			GameObject star = Node("Star", collections, 7f, PlayerY(s));
			AddSprite(star);
			Box(star, 0.5f, 0.5f, true);
			star.AddComponent<TriggleCollection>().m_iItemID = 2;

			Lv2010Controller c = root.AddComponent<Lv2010Controller>();
			c.m_treeCameraObj = treeCamera;
			c.m_trailCameraObj = trailCamera;
			c.m_bouncySteps = steps;
			return root;
		}
	}

	// The door scene (perspective camera): the shadow and the doors wait for the NPC's talk
	// (words 5001), EyeTrigger lights the scene (MiddleClip/SpotLight, BGLight, BGDark, Particle)
	// and counts the mirror achievement (Lv20000Controller).
	public static GameObject BuildLevel20000()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.5f;
			GameObject root = LevelRoot("Level_20000", s, true);
			Doors(root, s, true);

			Node("SpotLight", root.transform.Find("MiddleClip").gameObject, 0f, 4f).AddComponent<Light>();
			AddSprite(Node("BGLight", root));
			AddSprite(Node("BGDark", root));
			Node("Particle", root).AddComponent<ParticleSystem>();

			GameObject npc = Node("NPC", root, 3f, PlayerY(s));
			AddSprite(npc);
			Box(npc, 2f, 2f, true);
			LevelTriggerForDrama drama = npc.AddComponent<LevelTriggerForDrama>();
			drama.m_iWordsID = 5001;
			drama.m_aWordsSections = new int[] { 1, 2 };
			drama.m_bCanInterrupt = true;
			drama.m_triggerTargets = new Transform[0];

			GameObject eye = Node("EyeTrigger", root, -2f, PlayerY(s));
			Box(eye, 1f, 2f, true);
			LevelTriggerInAndOut inOut = eye.AddComponent<LevelTriggerInAndOut>();
			inOut.m_target = root.transform;
			inOut.m_bTriggerOnce = true;
			inOut.m_eAchievementType = eAchievementTriggerType.E_ACHIEVEMENT_TRIGGER_MIRROR;

			root.AddComponent<Lv20000Controller>();
			return root;
		}
	}

	// The sun: landing on ScalePlatform shrinks it; its end lights SunEffect, then curves fly from
	// the shadow to Point0..2 and the level fades to the next (Lv20500Controller).
	public static GameObject BuildLevel20500()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.5f;
			GameObject root = LevelRoot("Level_20500", s, true);
			Doors(root, s, true);

			GameObject platform = Node("ScalePlatform", root, 3f, 1.5f);
			platform.layer = Layer("PlatformPlayer");
			AddSprite(platform);
			Box(platform, 3f, 0.5f, false);
			SMPlatformScale scale = platform.AddComponent<SMPlatformScale>();
			scale.m_bShow = true;
			scale.m_bSendMsg = true;
			scale.m_fMinScale = 0.3f;
			scale.m_fScaleTime = 2f;

			GameObject sun = Node("SunEffect", root, 3f, 5f);
			sun.AddComponent<ParticleSystem>();
			sun.SetActive(false);

			Transform[] points = new Transform[3];
			for (int i = 0; i < points.Length; i++)
				points[i] = Node("Point" + i, root, -8f + 8f * i, i == 1 ? 8f : 6f).transform;

			Lv20500Controller c = root.AddComponent<Lv20500Controller>();
			c.m_Effect = sun;
			c.m_points = points;
			return root;
		}
	}

	// Fog, five NPCs whose SwitchTargets open DoorGroup (Lv20501Controller), a key-triggered talk
	// (words 5002, floating tip) and a walking monster.
	public static GameObject BuildLevel20501()
	{
		using (UnityHost.AssetScope())
		{
			float s = 0.6f;
			GameObject root = LevelRoot("Level_20501", s, false);
			GameObject doors = Node("DoorGroup", root);
			Door("DoorPlayer", doors, DoorX, PlayerY(s), "Player");
			Lamp(root, 0f, PlayerY(s), true);

			for (int i = 0; i < 5; i++)
			{
				GameObject npc = Node("NPC" + i, root, -4f + 2f * i, PlayerY(s));
				AddSprite(npc);
				Box(npc, 1f, 2f, true);
				GameObject done = Node("NPC" + i + "Done", root, -4f + 2f * i, PlayerY(s));
				AddSprite(done);
				done.SetActive(false);
				LevelTriggerObj trigger = npc.AddComponent<LevelTriggerObj>();
				trigger.m_triggerTarget = npc.transform;
				trigger.m_bTriggerOnce = true;
				npc.AddComponent<SwitchTarget>().m_target = done;
			}

			GameObject talk = Node("TalkNPC", root, -9f, PlayerY(s));
			AddSprite(talk);
			Box(talk, 2f, 2f, true);
			LevelTriggerObjByKey byKey = talk.AddComponent<LevelTriggerObjByKey>();
			byKey.m_strTips = "Trigger";
			byKey.m_fOffsetY = 1.5f;
			byKey.m_iWordsID = 5002;
			byKey.m_aWordsSections = new int[] { 1, 2 };

			GameObject monster = BuildMonsterNormal();
			monster.transform.SetParent(root.transform, false);
			monster.transform.localPosition = new Vector3(12f, GroundTop + 0.5f, 0f);

			root.AddComponent<Lv20501Controller>().m_Door = doors;
			return root;
		}
	}

	// ---- level parts

	// Root (tag "Level") with PlayerRespawnPoint, ShadowRespawnPoint (shadow levels), the ground
	// under MiddleClip and the dead fields below (player) and above (shadow) the level.
	private static GameObject LevelRoot(string name, float scale, bool hasShadow)
	{
		DeclareLayers();
		GameObject root = new GameObject(name);
		root.tag = "Level";
		Node(T_LevelMgr.m_strPlayerRespawnPoint, root, SpawnX, PlayerY(scale));
		if (hasShadow)
			Node(T_LevelMgr.m_strShadowRespawnPoint, root, SpawnX, ShadowY(scale));

		GameObject clip = Node("MiddleClip", root);
		clip.layer = Layer("MiddleClip");
		GameObject ground = Node("Ground", clip, 10f, (GroundTop + GroundBottom) * 0.5f);
		AddSprite(ground);
		Box(ground, 80f, GroundTop - GroundBottom, false);

		GameObject deadPlayer = Node("DeadFieldPlayer", root, 10f, -12f);
		Box(deadPlayer, 100f, 2f, true);
		deadPlayer.AddComponent<DeadField>().m_bIsPlayer = true;
		if (hasShadow)
		{
			GameObject deadShadow = Node("DeadFieldShadow", root, 10f, 11f);
			Box(deadShadow, 100f, 2f, true);
			deadShadow.AddComponent<DeadField>().m_bIsPlayer = false;
		}
		return root;
	}

	// DoorPlayer (and DoorShadow) as direct children of the level.
	private static void Doors(GameObject root, float scale, bool hasShadow)
	{
		Door("DoorPlayer", root, DoorX, PlayerY(scale), "Player");
		if (hasShadow)
			Door("DoorShadow", root, DoorX, ShadowY(scale), "Shadow");
	}

	// A door for one role: closed sprite, m_OpenSprite, trigger box and the "active" effect.
	private static GameObject Door(string name, GameObject parent, float x, float y, string tag)
	{
		GameObject door = Node(name, parent, x, y);
		AddSprite(door, name + "Closed");
		Box(door, 1f, 2f, true);
		PlayerDoor pd = door.AddComponent<PlayerDoor>();
		pd.TagName = tag;
		pd.m_OpenSprite = BlankSprite(name + "Open");
		AddSprite(Node("active", door));
		return door;
	}

	// A lamp (TriggerLight): off sprite, m_strLightOn, trigger box, a child Light and its Effect.
	private static TriggerLight Lamp(GameObject parent, float x, float y, bool autoOpen)
	{
		GameObject go = Node("TriggerLight", parent, x, y);
		AddSprite(go, "LightOff");
		Box(go, 1f, 2f, true);
		Node("PointLight", go).AddComponent<Light>();
		AddSprite(Node("Effect", go));
		TriggerLight light = go.AddComponent<TriggerLight>();
		light.m_strLightOn = BlankSprite("LightOn");
		light.m_bAutoOpen = autoOpen;
		return light;
	}

	// An animated scene camera of Lv2010 (hidden until its scene): CameraTree reports to the level.
	private static GameObject SceneCamera(string name, GameObject root, float x, float y)
	{
		GameObject go = Node(name, root, x, y);
		go.transform.localPosition = new Vector3(x, y, -10f);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = false;
		cam.fieldOfView = 60f;
		go.AddComponent<Animator>();
		go.AddComponent<CameraTree>().target = root.transform;
		go.SetActive(false);
		return go;
	}
}
