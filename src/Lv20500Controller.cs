/*
 * Reacts to three events. When the platform scale ends, it re-enables player input, shows the
 * effect, plays the sun sound and starts a timer. After m_fReadyTime, the shadow is hidden and one
 * EffectTransferCurve is spawned for each point in m_points, each flying from the shadow to its
 * point. The first transfer-end event starts a screen fade, and each screen-fade-end event loads
 * the next level. Reset clears the effect and the timer but not m_bExploded, so the explosion
 * happens at most once in this object's lifetime.
 */
using UnityEngine;

public class Lv20500Controller : SMComponent {

    public GameObject m_Effect;

    public float m_fReadyTime = 2.0f;
    public float m_fBombTime = 2.0f;

    public Transform[] m_points;

    private bool m_bReadyToLoad = false;
    /// <summary>
    /// Set before onExplosive runs, so the explosion is tried only once even if the shadow is
    /// missing.
    /// </summary>
    private bool m_bExploded = false;

    /// <summary>
    /// Only the first EVENT_TRANSFER_END starts the fade; later ones are ignored.
    /// </summary>
    private bool m_bAlreadyTransferEnd = false;

    private float m_fCurTime = 0.0f;

    /// <summary>
    /// Curves spawned by onExplosive; OnDestroy destroys any that still exist.
    /// </summary>
    private GameObject[] m_curves;

    private string m_strAudioSun = "Play_sfx_sun";

	// Use this for initialization
	void Start () 
    {
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_PLATFORM_SCALE_END, gameObject, "onScaleEnd");
        Singleton<T_EventMgr>.Instance.addEventListener(TransferEvent.EVENT_TRANSFER_END, gameObject, "OnTransferEnd");
        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_SCREEN_FADE_END, gameObject, "OnScreenFadeEnd");
    }

    public override void Reset()
    {
        if (m_Effect != null)
        {
            m_Effect.SetActive(false);
            m_bReadyToLoad = false;
            m_fCurTime = 0.0f;   
        }
    }

    private void onScaleEnd()
    {
        if(m_Effect != null)
        {
            Singleton<T_LevelMgr>.Instance.SetPlayerInputState(true);
            m_Effect.SetActive(true);
            playAudio(m_strAudioSun);
            m_bReadyToLoad = true;
            m_fCurTime = 0.0f;
        }
    }

    private void OnTransferEnd()
    {
        if(!m_bAlreadyTransferEnd)
        {
            Singleton<T_LevelMgr>.Instance.PlayeScreenFadeToShow();
            m_bAlreadyTransferEnd = true;
        }
    }

    private void OnScreenFadeEnd()
    {
        // Every EVENT_SCREEN_FADE_END heard here loads the next level.
        Singleton<T_LevelMgr>.Instance.LoadNextLevel();
    }

    // 触发加载倒计时
    private void Update()
    {
        if(m_bReadyToLoad)
        {
            m_fCurTime += Time.deltaTime;

            // With the default times, the explosion fires on the first frame whose summed time
            // falls in [2, 4); m_fBombTime only sets the end of that window.
            if(m_fCurTime < m_fReadyTime + m_fBombTime && m_fCurTime >= m_fReadyTime && !m_bExploded)
            {
                m_bExploded = true;
                onExplosive();
            }
        }
    }

    // 爆炸剧情
    private void onExplosive()
    {
        if (T_LevelMgr.m_shadowInst == null)
            return;

        T_LevelMgr.m_shadowInst.SetActive(false);

        // One curve is created per point, and the curve array matches m_points index for index.
        int num = m_points.Length;
        m_curves = new GameObject[num];
        for(int i = 0; i < num; ++i)
        {
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Effect/EffectTransferCurve"));
            if(effect != null)
            {
                m_curves[i] = effect;
                TransferBezier transfer = effect.GetComponent<TransferBezier>();
                if (transfer != null)
                {
                    // Each curve starts at the shadow's current position and ends at point i,
                    // using this object's tag.
                    transfer.StartTransfer(tag, T_LevelMgr.m_shadowInst.transform.position, m_points[i].transform.position, 2.0f, -3.0f, false);
                }
            }
        }
    }

    void OnDestroy()
    {
        if(m_curves != null)
        {
            for(int i = 0; i < m_curves.Length; ++i)
            {
                if(m_curves[i] != null)
                {
                    DestroyObject(m_curves[i]);
                }
            }
        }

        if (Singleton<T_EventMgr>.Instance)
        {
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_PLATFORM_SCALE_END, gameObject);
            Singleton<T_EventMgr>.Instance.removeEventListener(TransferEvent.EVENT_TRANSFER_END, gameObject);
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_SCREEN_FADE_END, gameObject);
        }
    }
}
