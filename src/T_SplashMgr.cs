/*
 * Runs the opening sequence. StartSplash instantiates a UI camera and opening canvas from
 * Resources, binds the canvas to that camera, finds the warning, logo and title nodes, and shows
 * either the warning or the logo. Listeners registered in Start respond to two events. The
 * warning-end event reveals the logo; the splash-end event destroys canvas and camera and starts
 * the game. All state sits in static fields, so only one splash is tracked at a time.
 */
using UnityEngine;

public class T_SplashMgr : Singleton<T_SplashMgr>
{
    //存储该组件所要调用的资源
    public static string m_strCameraUIPath = "Prefabs/Camera/UICamera";
    public static string m_strCanvasPath = "Prefabs/UI/CanvasOpening";

    public static GameObject m_cameraUIInst;
    public static GameObject m_canvas;

    public static Transform m_opening;
    public static Transform m_warning;

    public static Transform m_LOGOCHN;
    public static Transform m_LOGOINT;
    
    void Start()
    {
        //添加事件监听
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_OPENING_SPLASH_END, gameObject, "onOpeningSplashEnd");
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_OPENING_WARNING_END, gameObject, "onOpeningWarningEnd");
    }

    public void StartSplash(bool bWithWarning)
    {
        // The canvas is created only after the camera exists, because the canvas renders through
        // it.
        m_cameraUIInst = (GameObject)Instantiate(Resources.Load(m_strCameraUIPath));
        if(m_cameraUIInst != null)
        {
            m_canvas = (GameObject)Instantiate(Resources.Load(m_strCanvasPath));
            if(m_canvas != null)
            {
                Canvas tmpCanvas = m_canvas.GetComponent<Canvas>();
                if (tmpCanvas != null)
                    tmpCanvas.worldCamera = m_cameraUIInst.GetComponent<Camera>();

                m_warning = m_canvas.transform.Find("Opening/PosAndScale/Warning");
                m_opening = m_canvas.transform.Find("Opening/PosAndScale/Logo");
                m_LOGOCHN = m_canvas.transform.Find("Opening/PosAndScale/Logo/TitleCHN");
                m_LOGOINT = m_canvas.transform.Find("Opening/PosAndScale/Logo/TitleINT");
                // The title toggle runs only when both title nodes were found; otherwise both keep
                // their prefab state.
                updateLOGOByLanguage(Singleton<T_GameMgr>.Instance.m_strLanguage);
                // With a warning, the logo stays hidden until onOpeningWarningEnd. Without one,
                // the logo shows at once.
                if (m_warning != null)
                    m_warning.gameObject.SetActive(bWithWarning);

                if (m_opening != null)
                    m_opening.gameObject.SetActive(!bWithWarning);
            }
        }
    }

    public void updateLOGOByLanguage(string language)
    {
        if (m_LOGOCHN != null && m_LOGOINT != null)
        {
            // Only the exact string "CHN" activates TitleCHN. Any other value, including null,
            // activates TitleINT.
            bool tmpActive = (language == "CHN");
            m_LOGOCHN.gameObject.SetActive(tmpActive);
            m_LOGOINT.gameObject.SetActive(!tmpActive);
        }
    }

    //事件监听
    public void onOpeningSplashEnd(TriggerEvent evt)
    {
        //销毁Canvas
        if(m_canvas != null)
        {
            // Fields are nulled after destruction, so a repeated end event skips them and only
            // calls StartGame again.
            Destroy(m_canvas);
            m_canvas = null;
        }
        //销毁UI摄像机
        if(m_cameraUIInst != null)
        {
            Destroy(m_cameraUIInst);
            m_cameraUIInst = null;
        }

        //加载游戏场景
        Singleton<T_GameMgr>.Instance.StartGame();
    }

    public void onOpeningWarningEnd(TriggerEvent evt)
    {
        if(m_opening != null)
            m_opening.gameObject.SetActive(true);
    }

    /// <summary>
    /// An ordinary method, not a Unity message, so it must be called explicitly to remove both
    /// listeners. The check skips removal when the event manager no longer exists.
    /// </summary>
    public void Destroy()
    {
        if(Singleton<T_EventMgr>.Instance)
        {
            //移除事件监听
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_OPENING_SPLASH_END, gameObject);
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_OPENING_WARNING_END, gameObject);
        }
    }
}
