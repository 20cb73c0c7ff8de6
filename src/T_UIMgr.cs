/*
 * Creates, tracks and closes UI panels by name. Names map to UIType entries from initKey, which
 * findCanvasRoot runs the first time it needs them. ShowPanel loads the type's prefab from
 * Resources under the canvas, links its controller, view and context, and records the controller
 * in m_PanelList, the only record of which panels are open. Update makes Esc toggle between
 * gameplay and the main panel. The cinematic helpers go through the Cinematic panel's controller.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

public class T_UIMgr : Singleton<T_UIMgr> {

    /// <summary>
    /// A UIType's m_strPath is appended to this Resources prefix to load its prefab.
    /// </summary>
    private string m_strPrefabPath = "Prefabs/UI/";
    private GameObject m_CanvasRoot = null;
    /// <summary>
    /// Only names registered here can be shown. ShowPanel reaches findCanvasRoot through
    /// UpdateCanvasRoot, which fills this table before the name check.
    /// </summary>
    private Dictionary<string, UIType> m_typeList = new Dictionary<string, UIType>();
    /// <summary>
    /// Open panels keyed by name. There is at most one instance per name, because ShowPanel returns
    /// an existing one.
    /// </summary>
    private Dictionary<string, UIBaseController> m_PanelList = new Dictionary<string, UIBaseController>();

	void Update(){
		// Esc does nothing while a full-screen drama or tips panel is open. Otherwise it closes
		// PanelMain with game state false; or closes level select and reopens PanelMain; or, with
		// neither open, opens PanelMain with game state true. PanelMain is checked first, so if
		// both were open, Esc closes PanelMain.
		if (CrossPlatformInputManager.GetButtonDown ("Esc")) {
			if(IsPanelLive("FullScreenDrama") || IsPanelLive("FullScreenTips")){
				
			}else if (IsPanelLive ("PanelMain")) {
				ClosePanel ("PanelMain");
				Singleton<T_GameMgr>.Instance.SetGameState(false);
                Singleton<T_LevelMgr>.Instance.SetPlayerInputState(false);
				return;
			} else if(IsPanelLive("PanelLevelSelect")){
				ClosePanel("PanelLevelSelect");
				ShowPanel("PanelMain");
				return;
			}else {
				ShowPanel ("PanelMain");
				Singleton<T_GameMgr>.Instance.SetGameState(true);
                Singleton<T_LevelMgr>.Instance.SetPlayerInputState(true);
            }
		}
	}

	 /// <summary>
	 /// Assigns by key, so running it again overwrites the same entries.
	 /// </summary>
	 public void initKey()
    {
        m_typeList["Tips"] = UIType.Tips;
        m_typeList["Cinematic"] = UIType.Cinematic;
        m_typeList["Hud"] = UIType.Hud;
        m_typeList["PanelMain"] = UIType.PanelMain;
		m_typeList["FullScreenTips"] = UIType.FullScreenTips;
		m_typeList["FullScreenDrama"] = UIType.FullScreenDrama;
		m_typeList["PanelLevelSelect"] = UIType.PanelLevelSelect;
    }

	/// <summary>
	/// Only the main and level-select panels have open and close sounds. Any other name gives
	/// string.Empty, which ShowPanel and ClosePanel read as no sound.
	/// </summary>
	public string getOpenSoundByUIName(string name){
		switch(name){
		case "PanelMain":
			return "Play_ui_open";
		case "PanelLevelSelect":
			return "Play_ui_open";
		default:
			return string.Empty;
		}
	}

	public string getCloseSoundByUIName(string name){
		switch(name){
		case "PanelMain":
			return "Play_ui_close";
		case "PanelLevelSelect":
			return "Play_ui_close";
		default:
			return string.Empty;
		}
	}
	
    /// <summary>
    /// Returns true when a canvas is already cached. The search runs again once Unity reports the
    /// cached object destroyed, for example after a scene change.
    /// </summary>
    public bool UpdateCanvasRoot()
    {
        if(m_CanvasRoot == null)
        {
            return findCanvasRoot();
        }
        return true;
    }

    private bool findCanvasRoot()
    {
        // Looks for an object named Canvas first, then for an instantiated copy named
        // Canvas(Clone).
        m_CanvasRoot = GameObject.Find("Canvas");
        if(m_CanvasRoot == null)
            m_CanvasRoot = GameObject.Find("Canvas(Clone)");
        if (m_typeList.Count == 0)
            initKey();
        
        return m_CanvasRoot != null;
    }

    private bool IsPanelLive(string name)
    {
        return m_PanelList.ContainsKey(name);
    }

    public UIBaseController ShowPanel(string name)
    {
        // Without a canvas, no panel can be created; this returns null without logging.
        if (!UpdateCanvasRoot())
        {
            return null;
        }
        if (!m_typeList.ContainsKey(name) || m_typeList[name] == null)
        {
            Debug.LogErrorFormat("[{0}] is not in the uiType", name);
            return null;
        }
        // An open panel is returned as it is; OnEnter and the open sound are not repeated.
        if (IsPanelLive(name))
        {
            return m_PanelList[name];
        }

        //instance ui object
        GameObject obj = GetUIObject(m_typeList[name]);
        if(obj == null)
        {
            return null;
        }

        //get component
        UIBaseController controller = obj.GetComponent<UIBaseController>();
        if(controller == null)
        {
            return null;
        }
        UIBaseView view = obj.GetComponent<UIBaseView>();
        if(view == null)
        {
            return null;
        }
        UIBaseContext context = obj.GetComponent<UIBaseContext>();
        if(context == null)
        {
            return null;
        }

        // The context gets its UIType before the view's OnEnter receives it.
        context.m_UIType = m_typeList[name];

        controller.setContext(context);
        controller.setViewer(view);
        // Recorded before OnEnter, so code called from OnEnter already sees the panel as live.
        m_PanelList.Add(name, controller);

        view.OnEnter(context);
		string openSound = getOpenSoundByUIName (name);
		if (openSound != string.Empty) {
            Singleton<T_SoundMgr>.Instance.playSoundEventByName ("Play_ui_open");
		}



        return controller;
    }

    public UIBaseController GetPanel(string name)
    {
        if (IsPanelLive(name))
        {
            return m_PanelList[name];
        }
        return null;
    }

    public GameObject GetUIObject(UIType uiType)
    {
        // Parented to the cached canvas, reset to unit scale and the origin, and renamed to the
        // type's m_strName. It relies on m_CanvasRoot, which ShowPanel ensures through
        // UpdateCanvasRoot.
        GameObject obj = GameObject.Instantiate(Resources.Load(m_strPrefabPath + uiType.m_strPath)) as GameObject;
        if(obj != null)
        {
            obj.transform.SetParent(m_CanvasRoot.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0,0,0);
			obj.name = uiType.m_strName;
        }

        return obj;
    }

    /// <summary>
    /// This only activates or deactivates the panel. It stays in m_PanelList, so IsPanelLive and
    /// the Esc handling still count a hidden panel as open.
    /// </summary>
    public void TogglePanel(string name, bool isOn)
    {
        if (IsPanelLive(name))
        {
            if (m_PanelList[name] != null)
            {
                m_PanelList[name].onToggle(isOn);
            }
        }
        else
        {
            Debug.LogErrorFormat("TogglePanel [{0}] not found.", name);
        }
    }
    
    /// <summary>
    /// OnExit runs before destroyPanel, so the view gets its exit hook before destroying itself.
    /// The entry is removed even if its controller is null.
    /// </summary>
    public void ClosePanel(string name)
    {
        if (IsPanelLive(name))
        {
            if (m_PanelList[name] != null)
            {
                m_PanelList[name].OnExit();
                m_PanelList[name].destroyPanel();
            }
            m_PanelList.Remove(name);

			string closeSound = getCloseSoundByUIName (name);
			if(closeSound != string.Empty){
                Singleton<T_SoundMgr>.Instance.playSoundEventByName("Play_ui_close");
			}
        }
        else
        {
            Debug.LogErrorFormat("ClosePanel [{0}] not found.", name);
        }
    }

    /// <summary>
    /// Destroys every open panel without OnExit or close sounds, and always sets the game state to
    /// false.
    /// </summary>
    public void CloseAllPanel()
    {
        foreach(KeyValuePair<string, UIBaseController> item in m_PanelList)
        {
            if (item.Value != null)
                item.Value.destroyPanel();
        }
		Singleton<T_GameMgr>.Instance.SetGameState (false);

        m_PanelList.Clear();
    }

    //cinematic approach
    public bool ShowCinematicByID(int id, int sectionID, bool bCanInterrupt = false)
    {
        // If a Cinematic panel is already open, ShowPanel returns it and that controller's own
        // checks decide. The cast throws if the prefab carries another controller type.
        UICinematicController cc = (UICinematicController)ShowPanel("Cinematic");
        if(cc != null)
        {
            return cc.showCinematicByID(id, sectionID, bCanInterrupt);
        }
        return false;
    }

    //player interrupt current cinematic
    public bool InterruptCinematic()
    {
        // Returns false when no Cinematic panel is open.
        UICinematicController cc = (UICinematicController)GetPanel("Cinematic");
        if (cc != null)
        {
            return cc.interruptCinematic();
        }
        return false;
    }

    //trigger check condition
    public bool IsCinematicCanPlay(int id, int sectionID)
    {
        // A section is playable only when its config exists and the player has at least one of
        // each item in NeedItemID. An empty list means the section is playable whenever its config
        // is found.
        WordsSectionInfo info = new WordsSectionInfo();
        if (!Singleton<T_ConfigMgr>.Instance.GetWordsSectionInfo(id, sectionID, out info))
            return false;

        int itemLen = info.NeedItemID.Length;
        for(int i=0; i<itemLen; i++)
        {
            if (!Singleton<T_ItemMgr>.Instance.isItemEnough(info.NeedItemID[i], 1))
                return false;
        }

        return true;
    }
}
