/*
 * Sets up a level where the shadow, both doors, the spotlight and the particles start hidden, and
 * the dark background is shown. When an NPC talk ends, the shadow is shown at the player's x and
 * the doors appear. Entering the trigger swaps to the lit background, turns on the spotlight and
 * particles, and plays a sound. Child objects are found by name in Start, and any that are missing
 * are skipped. DoTrigger and DoExitTrigger do nothing.
 */
using UnityEngine;

public class Lv20000Controller : SMComponent, ITriggerTarget
{
    private Transform doorPlayer;
    private Transform doorShadow;
    private Transform spotLight;
    private Transform bgLight;
    private Transform bgDark;
    private Transform particle;
    
    // Use this for initialization
    void Start()
    {
        if(T_LevelMgr.m_shadowInst != null)
            T_LevelMgr.m_shadowInst.SetActive(false);

        // FindChild only looks at direct children, which is why SpotLight is looked up under
        // MiddleClip.
        doorPlayer = transform.FindChild("DoorPlayer");
        if(doorPlayer != null)
            doorPlayer.gameObject.SetActive(false);

        doorShadow = transform.FindChild("DoorShadow");
        if (doorShadow != null)
            doorShadow.gameObject.SetActive(false);

        Transform middleClip = transform.FindChild("MiddleClip");
        if (middleClip != null)
        {
            spotLight = middleClip.transform.Find("SpotLight");
            if (spotLight != null)
                spotLight.gameObject.SetActive(false);
        }

        bgLight = transform.FindChild("BGLight");
        bgDark = transform.FindChild("BGDark");
        if (bgDark != null)
            bgDark.gameObject.SetActive(true);

        if (bgLight != null)
            bgLight.gameObject.SetActive(false);

        particle = transform.FindChild("Particle");
        if (particle != null)
        {
            particle.gameObject.SetActive(false);
        }

        Singleton<T_EventMgr>.Instance.addEventListener(TriggerEvent.EVENT_NPC_TALK_END, gameObject, "OnDramaEnd");
    }

    // 剧情结束后第一次石板图案对齐剧情结束，显示影子，执行特效
    public void OnDramaEnd(TriggerEvent evt)
    {
        // This runs on every EVENT_NPC_TALK_END, so each talk end moves the shadow again.
        if(T_LevelMgr.m_shadowInst != null && T_LevelMgr.m_playerInst != null)
        {
            Vector3 pos = T_LevelMgr.m_playerInst.transform.position;
            Vector3 posShadow = T_LevelMgr.m_shadowInst.transform.position;
            T_LevelMgr.m_shadowInst.SetActive(true);

            // 由于实体NPC和影子的Y坐标不相等
            T_LevelMgr.m_shadowInst.transform.position = new Vector3(pos.x, posShadow.y, posShadow.z);

            if (doorPlayer != null)
                doorPlayer.gameObject.SetActive(true);
            if (doorShadow != null)
                doorShadow.gameObject.SetActive(true);
        }
    }

    #region ITriggerTarget
    public void DoTrigger(GameObject obj = null, TriggerInfo value = null)
    {
        
    }

    /// <summary>
    /// No latch here, so each enter repeats the swap and the sound.
    /// </summary>
    public void DoEnterTrigger()
    {
        if (spotLight != null)
            spotLight.gameObject.SetActive(true);
        if(bgLight != null)
            bgLight.gameObject.SetActive(true);
        if (bgDark != null)
            bgDark.gameObject.SetActive(false);
        if (particle != null)
            particle.gameObject.SetActive(true);

        Singleton<T_SoundMgr>.Instance.playSoundEventByName("Play_sfx_eye");
    }

    public void DoExitTrigger()
    {
  
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        if (gameObject && Singleton<T_EventMgr>.Instance)
        {
            Singleton<T_EventMgr>.Instance.removeEventListener(TriggerEvent.EVENT_NPC_TALK_END, gameObject);
        }
    }
}
