// Stands in for the game's editor assets: player, shadow, corpses, effects, fog mask, star and
// monsters (see GamePrefabs.cs).
using UnityEngine;

public static partial class GamePrefabs
{
	// Role layout (unscaled; T_LevelMgr scales the root by LevelInfo.PlayerScale): the collider
	// spans 0.9 above and below the root, the feet (GroundCheck) are 1 below it, or 1 above it
	// for the shadow, which walks upside down under the ground.
	public const float RoleFeet = 1.0f;

	// ---- roles

	// Prefabs/Player/PrefabPlayer (tag and layer "Player").
	public static GameObject BuildPlayer()
	{
		return BuildRole("PrefabPlayer", "Player", 1f);
	}

	// Prefabs/Player/PrefabPlayerShadow (tag and layer "Shadow"), mirrored vertically.
	public static GameObject BuildShadow()
	{
		return BuildRole("PrefabPlayerShadow", "Shadow", -1f);
	}

	// Root: tag, Rigidbody2D, PlayerControllerBase, PlayerController, lights "Light Big" and
	// "Light Small". PosAndScale (same tag, the role's layer): BoxCollider2D, Animator, sprite,
	// children GroundCheck, ChangeDirection and FootParticle (m_footParticle).
	private static GameObject BuildRole(string name, string tag, float sign)
	{
		using (UnityHost.AssetScope())
		{
			DeclareLayers();
			GameObject root = new GameObject(name);
			root.tag = tag;
			root.layer = Layer(tag);

			Rigidbody2D body = root.AddComponent<Rigidbody2D>();
			body.gravityScale = 3f * sign;

			GameObject pos = Node("PosAndScale", root);
			pos.tag = tag;
			Box(pos, 0.8f, 1.8f, false);
			pos.AddComponent<Animator>();
			AddSprite(pos, name);
			Node("GroundCheck", pos, 0f, -RoleFeet * sign);
			AddSprite(Node("ChangeDirection", pos, 0f, 1.2f * sign));
			ParticleSystem foot = Node("FootParticle", pos, 0f, -RoleFeet * sign).AddComponent<ParticleSystem>();

			Node("Light Big", root, 0f, 0f).AddComponent<Light>().range = 10f;
			Node("Light Small", root, 0f, 0f).AddComponent<Light>().range = 4f;

			PlayerControllerBase controller = root.AddComponent<PlayerControllerBase>();
			controller.m_footParticle = foot;
			SetField(controller, "m_WhatIsGround", sign > 0 ? PlayerGround() : ShadowGround());
			SetField(controller, "m_strOriLayer", tag);
			SetField(controller, "m_fPlayerSignal", sign);
			SetField(controller, "m_JumpForce", 400f * sign);
			root.AddComponent<PlayerController>();
			return root;
		}
	}

	// Prefabs/Player/PrefabPlayerDeath: the corpse; its PosAndScale plays the death movie
	// (Animator "bDying") and reports onDeathMovieEnded.
	public static GameObject BuildPlayerDeath()
	{
		return BuildCorpse("PrefabPlayerDeath");
	}

	// Prefabs/Player/PrefabShadowDeath.
	public static GameObject BuildShadowDeath()
	{
		return BuildCorpse("PrefabShadowDeath");
	}

	private static GameObject BuildCorpse(string name)
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = new GameObject(name);
			GameObject pos = Node("PosAndScale", root);
			AddSprite(pos, name);
			pos.AddComponent<Animator>();
			pos.AddComponent<PlayerDeathController>();
			return root;
		}
	}

	// ---- effects

	// Prefabs/Effect/EffectTransfer: the death return (TransferBezier, straight trail of light).
	public static GameObject BuildEffectTransfer()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("EffectTransfer");
			go.AddComponent<TransferBezier>();
			go.AddComponent<ParticleSystem>();
			return go;
		}
	}

	// Prefabs/Effect/EffectTransferCurve: the portal curve (TransferBezier with a trail).
	public static GameObject BuildEffectTransferCurve()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("EffectTransferCurve");
			go.AddComponent<TransferBezier>();
			go.AddComponent<TrailRenderer>();
			return go;
		}
	}

	// BornHero, BornShadow, EffectTeleport, EffectPlayerDeath: particles played where they are made.
	public static GameObject BuildEffect(string name)
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject(name);
			go.AddComponent<ParticleSystem>().Play();
			return go;
		}
	}

	// Prefabs/Effect/DeathPosSignal: the marker left where a role died.
	public static GameObject BuildDeathPosSignal()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("DeathPosSignal");
			AddSprite(go);
			go.AddComponent<Animator>();
			return go;
		}
	}

	// ---- fog

	// Fog alpha texture and brush sizes (texels); the brush wipes alpha (eraseMode 0).
	public const int FogWidth = 32;
	public const int FogHeight = 24;
	public const int FogBrush = 8;

	// Prefabs/Level/LevelMask: MeshRenderer whose material holds the "_Alpha" fog texture
	// (opaque), and the MaskController with its brush; T_LevelMgr sets player/playerE and the
	// level's fog picture.
	public static GameObject BuildLevelMask()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("LevelMask");
			go.transform.localPosition = new Vector3(0f, 0f, -1f);
			MeshRenderer render = go.AddComponent<MeshRenderer>();
			Material mat = new Material(Shader.Find("Custom/MaskAlpha"));
			mat.name = "LevelMask";
			mat.SetTexture("_Alpha", BlankTexture("MaskAlpha", FogWidth, FogHeight, new Color(0f, 0f, 0f, 1f)));
			render.sharedMaterial = mat;
			MaskController mask = go.AddComponent<MaskController>();
			mask.alphaBrush = BlankTexture("MaskBrush", FogBrush, FogBrush, new Color(1f, 1f, 1f, 1f));
			mask.eraseMode = 0;
			mask.playerXOffset = 0f;
			mask.playerYOffset = 0f;
			mask.playerXRatio = 0.75f;
			mask.playerYRatio = 0.75f;
			mask.maxUpdateCnt = 10;
			mask.maxInitCnt = 15;
			mask.alphaClearanceValue = 0.5f;
			return go;
		}
	}

	// ---- star

	// Prefabs/Level/Component/SpawnStar: pooled star (item 2 "Star"), collectable once it falls.
	public static GameObject BuildSpawnStar()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("SpawnStar");
			AddSprite(go);
			Box(go, 0.5f, 0.5f, true);
			SpawnStar star = go.AddComponent<SpawnStar>();
			star.m_iItemID = 2;
			star.m_iItemCnt = 1;
			return go;
		}
	}

	// ---- monsters (behaviour trees of Resources/AI/MonsterTrees)

	public const string MonsterTreesPath = "AI/MonsterTrees";

	// A walking monster (tree "MonsterSmall"): layer "Monster", CircleCollider2D, stops at walls of
	// the player's ground layers; a child "Head" holds the trigger a role stomping on it enters
	// (the physics engine tells the body, which carries the Rigidbody2D, too).
	public static GameObject BuildMonsterNormal()
	{
		using (UnityHost.AssetScope())
		{
			DeclareLayers();
			GameObject go = MonsterBody("MonsterNormal");
			Box(Node("Head", go, 0f, 0.6f), 0.8f, 0.2f, true);
			MonsterNormal monster = go.AddComponent<MonsterNormal>();
			monster.text = Resources.Load<TextAsset>(MonsterTreesPath);
			monster.m_strBehaviourName = "MonsterSmall";
			monster.m_WhatIsGround = PlayerGround();
			return go;
		}
	}

	// A jumping monster (tree "MonsterJump").
	public static GameObject BuildMonsterJump()
	{
		using (UnityHost.AssetScope())
		{
			DeclareLayers();
			GameObject go = MonsterBody("MonsterJump");
			MonsterJump monster = go.AddComponent<MonsterJump>();
			monster.text = Resources.Load<TextAsset>(MonsterTreesPath);
			monster.m_strBehaviourName = "MonsterJump";
			return go;
		}
	}

	private static GameObject MonsterBody(string name)
	{
		GameObject go = new GameObject(name);
		go.layer = Layer("Monster");
		AddSprite(go);
		go.AddComponent<Rigidbody2D>().gravityScale = 3f;
		go.AddComponent<CircleCollider2D>().radius = 0.5f;
		go.AddComponent<Animator>();
		return go;
	}
}
