// Stands in for the game's editor assets: cameras, canvases and the UI panels (see GamePrefabs.cs).
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class GamePrefabs
{
	// ---- cameras

	// Prefabs/Camera/UICamera: the camera the canvases render with.
	public static GameObject BuildUICamera()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("UICamera");
			go.layer = Layer("UI");
			go.transform.localPosition = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5.4f;
			cam.depth = 1f;
			cam.cullingMask = 1 << Layer("UI");
			go.AddComponent<CameraUI>();
			return go;
		}
	}

	// Prefabs/Camera/FollowCamera: follows the player inside the level's boundary; T_LevelMgr sets
	// target and boundary, twirl and bloom.
	public static GameObject BuildFollowCamera()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("FollowCamera");
			go.transform.localPosition = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5.4f;
			go.AddComponent<CameraFollowWithBoundary>();
			go.AddComponent<CameraAdjust>();
			go.AddComponent<Twirl>().enabled = false;
			go.AddComponent<TwirlAnim>().enabled = false;
			go.AddComponent<Bloom>();
			return go;
		}
	}

	// Prefabs/Camera/PerspectiveCamera: field of view from T_GameMgr (CameraAdjustPerspective).
	public static GameObject BuildPerspectiveCamera()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = new GameObject("PerspectiveCamera");
			go.transform.localPosition = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = false;
			cam.fieldOfView = 60f;
			go.AddComponent<CameraAdjustPerspective>();
			return go;
		}
	}

	// ---- canvases

	// Prefabs/UI/Canvas: the root T_UIMgr parents panels under (found as "Canvas(Clone)").
	public static GameObject BuildCanvas()
	{
		using (UnityHost.AssetScope())
		{
			GameObject go = UINode("Canvas", null);
			go.AddComponent<Canvas>();
			return go;
		}
	}

	// Prefabs/UI/CanvasOpening: the splash. Opening/PosAndScale/Warning, then .../Logo with the
	// titles TitleCHN and TitleINT; each clip's end (OnAnimationEnd) hides it and sends its event.
	public static GameObject BuildCanvasOpening()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = UINode("CanvasOpening", null);
			root.AddComponent<Canvas>();
			GameObject opening = UINode("Opening", root);
			GameObject pos = UINode("PosAndScale", opening);

			GameObject warning = UIImage("Warning", pos).gameObject;
			warning.AddComponent<Animator>();
			AnimationEndMsg warningEnd = warning.AddComponent<AnimationEndMsg>();
			warningEnd.m_strEventName = TriggerEvent.EVENT_OPENING_WARNING_END;
			warningEnd.m_bDisActive = true;

			GameObject logo = UINode("Logo", pos);
			logo.AddComponent<Animator>();
			AnimationEndMsg logoEnd = logo.AddComponent<AnimationEndMsg>();
			logoEnd.m_strEventName = TriggerEvent.EVENT_OPENING_SPLASH_END;
			logoEnd.m_bDisActive = true;
			UIImage("TitleCHN", logo);
			UIImage("TitleINT", logo);
			return root;
		}
	}

	// ---- panels (controller, view and context on the root, as T_UIMgr.ShowPanel needs)

	private static GameObject PanelRoot<C, V>(string name) where C : UIBaseController where V : UIBaseView
	{
		GameObject root = UINode(name, null);
		root.AddComponent<UIBaseContext>();
		root.AddComponent<V>();
		root.AddComponent<C>();
		return root;
	}

	// Prefabs/UI/Hud/Hud: the widgets UIHudView finds by name (StarBar, RawImage, LightUI,
	// LevelTitle, Achievement/Title|Content, MaskRate/RateValueTxt|DeathValueTxt, SpecialThanks).
	public static GameObject BuildHud()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UIHudController, UIHudView>("Hud");

			Slider star = UINode("StarBar", root, -700f, 480f).AddComponent<Slider>();
			star.minValue = 0f;
			star.maxValue = 100f;

			RawImage fade = UINode("RawImage", root).AddComponent<RawImage>();
			fade.color = Color.white;
			fade.texture = BlankTexture("FadeWhite", k_ArtSize, k_ArtSize, Color.white);

			GameObject light = UIImage("LightUI", root, -860f, 480f).gameObject;
			UIText("LightTxt", light, 60f, 0f);

			UIText("LevelTitle", root, 0f, 300f);

			GameObject achievement = UIImage("Achievement", root, 700f, -440f).gameObject;
			achievement.AddComponent<Animator>();
			AnimationEndMsg achievementEnd = achievement.AddComponent<AnimationEndMsg>();
			achievementEnd.m_strEventName = TriggerEvent.EVENT_ACHIEVEMENT_MOVIE_END;
			achievementEnd.m_bDisActive = true;
			UIText("Title", achievement, 0f, 20f);
			UIText("Content", achievement, 0f, -20f);

			GameObject mask = UINode("MaskRate", root, 800f, 480f);
			UIText("RateValueTxt", mask, 0f, 0f).gameObject.AddComponent<SMUITextWithTitle>();
			UIText("DeathValueTxt", mask, 0f, -40f).gameObject.AddComponent<SMUITextWithTitle>();

			GameObject thanks = UIText("SpecialThanks", root, 0f, -300f).gameObject;
			thanks.AddComponent<Animator>();
			AnimationEndMsg thanksEnd = thanks.AddComponent<AnimationEndMsg>();
			thanksEnd.m_strEventName = TriggerEvent.EVENT_SPECIAL_THANKS_END;
			thanksEnd.m_bDisActive = true;
			return root;
		}
	}

	// Prefabs/UI/Panel/PanelMain: the pause menu; m_toggles in eOptionType order (continue,
	// select, exit), each an SMUISelectOption with its CanvasGroup and words.
	public static GameObject BuildPanelMain()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UIPanelMainController, UIPanelMainView>("PanelMain");
			UIImage("BG", root);
			GameObject options = UINode("Options", root);
			options.AddComponent<SMUISelectGroup>();
			string[] names = { "Continue", "Select", "Exit" };
			int[] words = { 1001, 1002, 1003 };
			Transform[] toggles = new Transform[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				GameObject option = UINode(names[i], options, (i - 1) * 400f, 0f);
				option.AddComponent<CanvasGroup>();
				option.AddComponent<SMUISelectOption>();
				option.AddComponent<Text>();
				option.AddComponent<SMUIConstantText>().m_iWordsID = words[i];
				toggles[i] = option.transform;
			}
			UIPanelMainView view = root.GetComponent<UIPanelMainView>();
			view.m_toggles = toggles;
			view.m_tipsText = UIText("LevelTips", root, 0f, -300f);
			return root;
		}
	}

	// Prefabs/UI/Panel/PanelLevelSelect: a ScrollRect whose content (a GridLayoutGroup) gets one
	// ImageView a level, and the page label.
	public static GameObject BuildPanelLevelSelect()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UIPanelLevelSelectController, UIPanelLevelSelectView>("PanelLevelSelect");
			UIImage("BG", root);
			UIText("Title", root, 0f, 400f).gameObject.AddComponent<SMUIConstantText>().m_iWordsID = 1004;
			GameObject scroll = UINode("ScrollView", root);
			ScrollRect rect = scroll.AddComponent<ScrollRect>();
			GameObject viewport = UINode("Viewport", scroll);
			GameObject content = UINode("Content", viewport);
			GridLayoutGroup grid = content.AddComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(400f, 225f);
			grid.spacing = new Vector2(20f, 0f);
			rect.content = (RectTransform)content.transform;
			root.GetComponent<UIPanelLevelSelectView>().m_pageText = UIText("PageText", root, 0f, -400f);
			return root;
		}
	}

	// Prefabs/UI/Component/ImageView: one level picture in the level select strip.
	public static GameObject BuildImageView()
	{
		using (UnityHost.AssetScope())
		{
			return UIImage("ImageView", null).gameObject;
		}
	}

	// Prefabs/UI/Tips/TriggerTips: the layer the floating key tips are added to.
	public static GameObject BuildTips()
	{
		using (UnityHost.AssetScope())
		{
			return PanelRoot<UITipsController, UITipsView>("TriggerTips");
		}
	}

	// Prefabs/UI/Tips/TriggerTipsText: one floating key tip.
	public static GameObject BuildTriggerTipsText()
	{
		using (UnityHost.AssetScope())
		{
			return UIText("TriggerTipsText", null).gameObject;
		}
	}

	// Prefabs/UI/Cinematic/Cinematic: letterbox bars (m_UpEdge, m_DownEdge) and one caption Text.
	public static GameObject BuildCinematic()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UICinematicController, UICinematicView>("Cinematic");
			UICinematicView view = root.GetComponent<UICinematicView>();
			view.m_UpEdge = (RectTransform)UIImage("UpEdge", root, 0f, 640f).transform;
			view.m_DownEdge = (RectTransform)UIImage("DownEdge", root, 0f, -640f).transform;
			UIText("Words", root, 0f, -420f);
			return root;
		}
	}

	// Prefabs/UI/Tips/FullScreenTips: a background Image and the tips Text.
	public static GameObject BuildFullScreenTips()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UIFullScreenTipsController, UIFullScreenTipsView>("FullScreenTips");
			UIImage("BG", root).color = Color.black;
			UIText("TipsContent", root);
			return root;
		}
	}

	// Prefabs/UI/Tips/FullScreenDrama: title, content and the "press any key" TipsText, faded
	// through the root's CanvasGroup.
	public static GameObject BuildFullScreenDrama()
	{
		using (UnityHost.AssetScope())
		{
			GameObject root = PanelRoot<UIFullScreenDramaController, UIFullScreenDramaView>("FullScreenDrama");
			root.AddComponent<CanvasGroup>();
			UIImage("BG", root).color = Color.black;
			UIFullScreenDramaView view = root.GetComponent<UIFullScreenDramaView>();
			view.m_TitleTxt = UIText("Title", root, 0f, 300f);
			view.m_ContentTxt = UIText("Content", root);
			UIText("TipsText", root, 0f, -400f).gameObject.AddComponent<SMUIConstantText>().m_iWordsID = 1005;
			return root;
		}
	}
}
