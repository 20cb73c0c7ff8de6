/*
 * On touch, makes a role's player controller turn (with a sound) or a monster's BTContext flip,
 * depending on m_bMonster. Player turns are held back by a cooldown of m_fTouchCD seconds, and
 * with m_bTriggerOnce only the first one happens. Reset clears both latches. The monster path has
 * neither guard.
 */
using UnityEngine;

// 触碰后让角色或怪物转向
public class LevelTriggerTurnTo : SMComponent {

    public bool m_bTriggerOnce;
    public bool m_bMonster;
    public float m_fTouchCD;

    /// <summary>
    /// Cooldown latch; Update clears it once m_fTouchCD has passed.
    /// </summary>
    private bool m_bAlreadyTriggered;
    /// <summary>
    /// Once-only latch; it stays set until Reset, even after the cooldown ends.
    /// </summary>
    private bool m_bAlreadyTriggeredOnce;
    private float m_fCurTime;
    private string m_strDefaultAudio = "Play_sfx_turn";

    void OnTriggerEnter2D(Collider2D other)
    {
        if ((m_bTriggerOnce && m_bAlreadyTriggeredOnce) || m_bAlreadyTriggered)
            return;

        if (!m_bMonster && T_UtilityMgr.isRole(other.gameObject.tag) && other.transform.parent)
        {
            // The player controller is looked up on the parent of the touching collider.
            PlayerControllerBase playerController = other.transform.parent.GetComponent<PlayerControllerBase>();
            if (playerController != null)
            {
                m_bAlreadyTriggered = true;
                playerController.onTurn();
                playAudio(m_strDefaultAudio);
                if (m_bTriggerOnce)
                {
                    m_bAlreadyTriggeredOnce = true;
                }
                StartTouchCD();
            }
        }
        else if (m_bMonster && T_UtilityMgr.isMonsterLayer(other.gameObject.layer))
        {
            AI.Context.BTContext context = other.gameObject.GetComponent<AI.Context.BTContext>();
            if (context != null)
            {
                context.onFlip();
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        m_bAlreadyTriggered = false;
        m_bAlreadyTriggeredOnce = false;
    }

    void StartTouchCD()
    {
        // A cooldown of zero or less re-arms at once, so the next enter can turn again.
        if (m_fTouchCD > 0.0f)
        {
            m_fCurTime = 0.0f;
        }
        else
        {
            m_bAlreadyTriggered = false;
        }
    }

    // 触碰冷却计时
    void Update()
    {
        if (m_bAlreadyTriggered)
        {
            m_fCurTime += Time.deltaTime;
            // Example: with m_fTouchCD 0.5, the latch clears on the first frame where the summed
            // time goes past 0.5.
            if (m_fCurTime > m_fTouchCD)
            {
                m_bAlreadyTriggered = false;
            }
        }
    }
}
