/*
 * Drives a 2D platformer character. Move turns input into Rigidbody2D velocity, facing flips, idle
 * sitting and jumps, while FixedUpdate counts airborne physics steps, restores the collision layer
 * once a jump turns into a fall, and calls checkCollision to set the grounded and wall-contact
 * flags. Those shared flags feed back into Move, which ignores input toward a wall and only jumps
 * from the ground. A jump resets the step counter, so checkCollision ignores contacts for
 * m_iMaxJumpTime steps after take-off. Several vertical checks have a mirrored variant, chosen by
 * the object's tag or by the sign of m_fPlayerSignal.
 */
using UnityEngine;
using System;

public class PlayerControllerBase : MonoBehaviour
{
    [SerializeField]
    private float m_MaxSpeed = 10f; // 玩家正常最大移動速度            
    [SerializeField]
    private float m_JumpForce = 400f; // 玩家正常跳耀力量
    [Range(0, 1)]
    [SerializeField]
    private float m_CrouchSpeed = .36f; // 玩家蹲下時速度減緩
    [SerializeField]
    private bool m_AirControl = false; // 玩家是否能在空中控制左右移動
    [SerializeField]
    private LayerMask m_WhatIsGround; // 地面底層
    [SerializeField]
    private float m_fOverlapOffsetX = 0.1f;
    [SerializeField]
    private float m_fOverlapOffsetY = 0.1f;
    [SerializeField]
    private int m_iMaxJumpTime = 3;
    [SerializeField]
    private int m_iJumpVelocityPoint = -1;
    [SerializeField]
    private string m_strOriLayer = "Player";
    [SerializeField]
    private float m_fPlayerSignal = 1;
    [SerializeField]
    private float m_fFaceSingal = 1;
    [SerializeField]
    private float m_fIdleToSitTime = 5;
    private const float k_GroundedRadius = .05f; // 判定地面的半徑
    private Transform m_GroundCheck;    // 地面判斷地點
    private bool m_Grounded;            // 角色是否碰觸地面
    private bool m_FacingRight = true;  // 角色向右面向
    private Animator m_Anim;            // 動畫座標
    private Rigidbody2D m_Rigidbody2D;  // 剛體
    private ParticleSystem[] m_particles;
    public ParticleSystem m_footParticle;
    /// <summary>
    /// Airborne FixedUpdate steps since the last jump; only the start of a jump resets it.
    /// </summary>
    private int m_iCurJumpTime;
    /// <summary>
    /// True when a solid collider is in front of the body; Move then accepts only input that points
    /// away from it.
    /// </summary>
    private bool m_bSideCollider;
    /// <summary>
    /// Set by startAutoJump; Move ignores all input until checkCollision registers a landing and
    /// clears it.
    /// </summary>
    private bool m_bAutoJump;
    private bool m_bFirstGrounded = true;
    /// <summary>
    /// Horizontal velocity of the parent's rigidbody, added so the character is carried by a moving
    /// parent.
    /// </summary>
    private float m_fParentMove;
    private Transform m_TrulyObj;
    private bool m_bSitting;
    private float m_fIdleTime;
    private BoxCollider2D m_boxCollider;
    private float m_fCurOffsetX;
    private bool m_bIsOnBridge;
    private Transform m_TurnToEffect;

    /// <summary>
    /// The PosAndScale and GroundCheck children must exist, because the probes and layer switches
    /// dereference them.
    /// </summary>
    void Awake()
    {
        //取得角色座標
        m_GroundCheck = transform.Find("PosAndScale/GroundCheck");
        m_TrulyObj = transform.Find("PosAndScale");
        if (m_TrulyObj != null)
        {
            m_TurnToEffect = m_TrulyObj.transform.Find("ChangeDirection");
            if (m_TurnToEffect != null)
            {
                m_TurnToEffect.gameObject.SetActive(false);
            }
        }
        m_Anim = GetComponentInChildren<Animator>();
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        m_boxCollider = GetComponentInChildren<BoxCollider2D>();
        m_particles = GetComponentsInChildren<ParticleSystem>();
        m_fCurOffsetX = m_fOverlapOffsetX;
        updatePlayerOffset();
    }

    private void FixedUpdate()
    {
        //當角色不在地板上時
        if (m_Grounded == false)
        {
            // The layer is restored only after the grace steps that follow a jump, and only once
            // the vertical velocity shows the fall has begun.
            if (m_iCurJumpTime >= m_iMaxJumpTime)
            {
                if (gameObject.tag == "Player")
                {
                    if (m_Rigidbody2D.velocity.y < m_iJumpVelocityPoint)
                    {
                        m_TrulyObj.gameObject.layer = LayerMask.NameToLayer(m_strOriLayer);
                    }
                }
                else if (gameObject.tag == "Shadow")
                {
                    if (m_Rigidbody2D.velocity.y > (-1) * m_iJumpVelocityPoint)
                    {
                        m_TrulyObj.gameObject.layer = LayerMask.NameToLayer(m_strOriLayer);
                    }
                }
            }
            // Counts every airborne step, including falls that did not start with a jump.
            m_iCurJumpTime++;
        }
        // Runs before the animator parameters are set, so Ground and vSpeed reflect this step's
        // probe.
        checkCollision();
        //設定是否有撞到地面上
        m_Anim.SetBool("Ground", m_Grounded);
        m_Anim.SetFloat("vSpeed", m_Rigidbody2D.velocity.y);
    }

    public void setRotationBridgeState(bool bState)
    {
        // While this is true, checkCollision tests a single point under the feet, and a jump is
        // not stopped by a wall in front.
        m_bIsOnBridge = bState;
    }

    /// <summary>
    /// Must run again after the scale changes, because every probe reads the cached m_fCurOffsetX.
    /// </summary>
    public void updatePlayerOffset()
    {
        // For example, an offset of 0.1 with localScale.x 1.5 (or -1.5 facing left) gives 0.15.
        m_fCurOffsetX = m_fOverlapOffsetX * Mathf.Abs(transform.localScale.x);
    }

    public void setSitState(bool bSit)
    {
        m_bSitting = bSit;
        m_Anim.SetBool("Sit", bSit);
    }

    public bool isSideCollider()
    {
        return m_bSideCollider;
    }

    public bool isGrounded()
    {
        return m_Grounded;
    }

    public void startAutoJump()
    {
        m_bAutoJump = true;
    }

    public void stopPlayer()
    {
        // Only the animation speed is zeroed; the rigidbody keeps its velocity.
        if (m_Anim.isInitialized)
        {
            m_Anim.SetFloat("Speed", 0);
        }
    }

    /// <summary>
    /// Returns the character to an unparented, motionless, right-facing state with input multiplier
    /// 1; going through Flip keeps the particle systems mirrored as well.
    /// </summary>
    public void initPlayer()
    {
        m_fIdleTime = 0;
        m_bSideCollider = false;
        transform.parent = null;
        transform.localRotation = Quaternion.identity;
        m_fFaceSingal = 1;
        if (m_TurnToEffect != null)
        {
            m_TurnToEffect.gameObject.SetActive(false);
        }
        if (!m_FacingRight)
        {
            Flip();
        }
        if (m_Anim.isInitialized)
        {
            m_Anim.SetFloat("Speed", 0);
        }
        m_Rigidbody2D.velocity = new Vector2(0, 0);
    }

    /// <summary>
    /// Entering snaps the character onto its parent's origin and makes the body kinematic so
    /// physics stops moving it; leaving only makes the body dynamic again.
    /// </summary>
    public void playerMovieMode(bool bState)
    {
        if (bState)
        {
            if (m_Anim.isInitialized)
            {
                m_Anim.SetFloat("Speed", 0);
            }
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
        m_Rigidbody2D.isKinematic = bState;
    }

    public void Move(float move, bool crouch, bool jump, float autoJumpForce)
    {
        // 當旁邊有走道時必須改變狀態
        bool bChangeStatus = false;
        if (m_bSideCollider)
        {
            // Against a wall, only input whose effective direction (move times m_fFaceSingal)
            // opposes the facing passes; for example, facing right with multiplier 1, move -1
            // passes while move 1 or 0 returns.
            if ((move > 0 && ((!m_FacingRight && m_fFaceSingal > 0) || (m_FacingRight && m_fFaceSingal<0)))
               || (move < 0 && ((m_FacingRight && m_fFaceSingal > 0) || (!m_FacingRight && m_fFaceSingal < 0))))
            {
                bChangeStatus = true;
            }
            else
            {
                return;
            }
        }
        // During an auto jump every input is ignored, crouch and jump included.
        if (m_bAutoJump)
        {
            return;
        }
        // 用按下蹲下鍵改變動畫
        m_Anim.SetBool("Crouch", crouch);

        // 當正常狀態或玩家允許空中控制狀態
        if (m_Grounded || m_AirControl)
        {
            // 當旁邊有走道時必須改變狀態
            if (!m_bSideCollider || bChangeStatus)
            {
                // 蹲下的話速度改變
                move = (crouch ? move * m_CrouchSpeed : move) * m_fFaceSingal;
                // 動畫表現的數值
                m_Anim.SetFloat("Speed", Mathf.Abs(move));
                // Values within 0.01 of zero count as idle; any larger input stands the character
                // up and restarts the idle timer.
                if (Mathf.Abs(move) > 0.01f)
                {
                    setSitState(false);
                    m_fIdleTime = 0;
                }
                else if (!m_bSitting && Mathf.Abs(move) <= 0.01f)
                {
                    // With the default 5, sitting begins once more than 5 seconds of idle
                    // deltaTime have added up.
                    m_fIdleTime += Time.deltaTime;
                    if (m_fIdleTime > m_fIdleToSitTime)
                    {
                        setSitState(true);
                    }
                }

                // Reset on each call so a previous parent's speed does not carry over. For
                // example, move 1 while crouching with multiplier -1 gives -0.36, so the x
                // velocity becomes -3.6 plus the parent's x velocity.
                m_fParentMove = 0;
                if (transform.parent != null)
                {
                    Rigidbody2D rb2D = transform.parent.GetComponent<Rigidbody2D>();
                    if (rb2D != null)
                    {
                        m_fParentMove = rb2D.velocity.x;
                    }
                }

                // 設定剛體速度
                m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed + m_fParentMove, m_Rigidbody2D.velocity.y);

                // 改變面向
                if (move > 0 && !m_FacingRight || (move < 0 && m_FacingRight))
                {
                    // Flips whenever the effective direction disagrees with the facing, so the
                    // facing follows move times m_fFaceSingal.
                    Flip();
                }
                // 使用手把時面向
                else if (move < 0 && m_FacingRight == true)
                {
                    Flip();
                }
            }
        }
        // 在角色有地面，按下正常跳躍建且在設定動面的情況
        if (m_Grounded && jump && m_Anim.GetBool("Ground"))
        {
            m_fIdleTime = 0;
            setSitState(false);
            // m_Grounded stays false until checkCollision runs again after the grace steps, which
            // blocks a second jump before then.
            m_Grounded = false;
            m_Anim.SetBool("Ground", false);
            // A positive autoJumpForce, scaled by m_fPlayerSignal, replaces the default force;
            // zero or a negative value uses m_JumpForce.
            float fJumpForce = autoJumpForce > 0 ? m_fPlayerSignal * autoJumpForce : m_JumpForce;
            // The counter reset below gives the body m_iMaxJumpTime steps to leave the floor
            // before checkCollision can register a landing.
            m_TrulyObj.gameObject.layer = LayerMask.NameToLayer("PlayerJumpUp");
            m_iCurJumpTime = 0;
            // Jumping while pressed against a wall cancels the horizontal speed and marks the wall
            // contact, so the body rises straight and Move refuses input toward the wall.
            if (isTouchSideCollider() && !m_bIsOnBridge)
            {
                m_Rigidbody2D.velocity = Vector2.zero;
                m_bSideCollider = true;
            }
            // 增加向上的力量
            m_Rigidbody2D.AddForce(new Vector2(0f, fJumpForce));
        }
    }

    public bool isPlayerOnTheTarget(GameObject target)
    {
        // Looks for target among ground-layer colliders in a box 2*m_fCurOffsetX wide and
        // m_fOverlapOffsetY tall, under the ground check for tags T_UtilityMgr.isPlayer accepts
        // and above it otherwise.
        Vector3 pos = m_GroundCheck.position;
        Collider2D[] colliders;
        if (T_UtilityMgr.isPlayer(gameObject.tag))
        {
            colliders = Physics2D.OverlapAreaAll(new Vector2(pos.x - m_fCurOffsetX, pos.y), new Vector2(pos.x + m_fCurOffsetX, pos.y - m_fOverlapOffsetY), m_WhatIsGround);
        }
        else
        {
            colliders = Physics2D.OverlapAreaAll(new Vector2(pos.x - m_fCurOffsetX, pos.y), new Vector2(pos.x + m_fCurOffsetX, pos.y + m_fOverlapOffsetY), m_WhatIsGround);
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject == target)
            {
                return true;
            }
        }
        return false;
    }

    public void onTurn()
    {
        // Toggles the input multiplier and mirrors the character; the ChangeDirection effect is
        // shown only while the multiplier is -1.
        bool bEffect = false;
        if (Math.Sign(m_fFaceSingal) > 0)
        {
            m_fFaceSingal = -1;
            bEffect = true;
        }
        else
        {
            m_fFaceSingal = 1;
        }
        if (m_TurnToEffect != null)
        {
            m_TurnToEffect.gameObject.SetActive(bEffect);
        }
        Flip();
    }

    private bool isTouchSideCollider()
    {
        // Probes a box from the ground-check x to half a probe width past the collider's front
        // edge, over the collider's full height; any non-trigger collider there counts as a wall.
        Vector3 pos = m_GroundCheck.position;
        float fCheckOffsetX;
        if (m_FacingRight)
        {
            fCheckOffsetX = pos.x;
        }
        else
        {
            fCheckOffsetX = m_boxCollider.bounds.min.x - (m_fCurOffsetX / 2f);
        }
        float fCheckOffsetX2;
        if (!m_FacingRight)
        {
            fCheckOffsetX2 = pos.x;
        }
        else
        {
            fCheckOffsetX2 = m_boxCollider.bounds.max.x + (m_fCurOffsetX / 2f);
        }
        Collider2D[] colliders = Physics2D.OverlapAreaAll(new Vector2(fCheckOffsetX, m_boxCollider.bounds.min.y), new Vector2(fCheckOffsetX2, m_boxCollider.bounds.max.y), m_WhatIsGround);

        int iLength = colliders.Length;
        for (int i = 0; i < iLength; i++)
        {
            if (!colliders[i].isTrigger)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 角色碰撞牆壁
    /// </summary>
    private void checkCollision()
    {
        // Skipped during the grace steps after a jump so the floor just left is not read as a
        // landing.
        if (m_iCurJumpTime < m_iMaxJumpTime)
        {
            return;
        }
        if (m_bIsOnBridge)
        {
            Vector3 pos = m_GroundCheck.position;
            // The point sits 0.09 below the feet, or above them when m_fPlayerSignal is negative;
            // a miss means the character is airborne and marked against a wall.
            Collider2D[] bridgeColliders = Physics2D.OverlapPointAll(new Vector2(pos.x, pos.y - m_fPlayerSignal * 0.09f), m_WhatIsGround);
            foreach (Collider2D colli in bridgeColliders)
            {
                if (!colli.isTrigger)
                {
                    m_Grounded = true;
                    m_bSideCollider = false;
                    return;
                }
            }
            m_Grounded = false;
            m_bSideCollider = true;
            return;
        }
        // 取得與角色可碰撞區域
        Vector3 vec3Pos = m_GroundCheck.position;
        float fCheckOffsetX;
        if (m_FacingRight)
        {
            fCheckOffsetX = vec3Pos.x;
        }
        else
        {
            fCheckOffsetX = m_boxCollider.bounds.min.x - (m_fCurOffsetX / 2f);
        }
        float fCheckOffsetX2;
        if (!m_FacingRight)
        {
            fCheckOffsetX2 = vec3Pos.x;
        }
        else
        {
            fCheckOffsetX2 = m_boxCollider.bounds.max.x + (m_fCurOffsetX / 2f);
        }
        // colliders is the foot circle and colliders2 the box in front; a collider found in both
        // counts as a wall, not a floor. When already grounded and the circle hits anything, the
        // flags stay unchanged.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(vec3Pos, m_fCurOffsetX, m_WhatIsGround);
        Collider2D[] colliders2 = Physics2D.OverlapAreaAll(
                        new Vector2(fCheckOffsetX, m_boxCollider.bounds.min.y),
                        new Vector2(fCheckOffsetX2, m_boxCollider.bounds.max.y), m_WhatIsGround);
        int iColliders2Length = colliders2.Length;
        int iCollidersLength = colliders.Length;
        if (iColliders2Length == 0 && iCollidersLength == 0)
        {
            m_bSideCollider = false;
            m_Grounded = false;
            return;
        }
        else if (iCollidersLength == 0)
        {
            // Nothing under the feet: airborne, and against a wall only if a solid collider is in
            // front.
            m_Grounded = false;
            int iCount = 0;
            for (int i = 0; i < iColliders2Length; i++)
            {
                if (!colliders2[i].isTrigger)
                {
                    iCount++;
                }
            }
            m_bSideCollider = (iCount > 0);
            return;
        }
        else if (!m_Grounded)
        {
            // Lands on the first solid foot collider that is not also in the front box; if every
            // solid foot contact is also in front, or all are triggers, the character stays
            // airborne and is marked against a wall.
            for (int i = 0; i < iCollidersLength; i++)
            {
                bool bFind = false;
                if (!colliders[i].isTrigger)
                {
                    for (int j = 0; j < iColliders2Length; j++)
                    {
                        if (!colliders2[j].isTrigger)
                        {
                            if (colliders[i] == colliders2[j])
                            {
                                bFind = true;
                                break;
                            }
                        }
                    }
                    if (!bFind)
                    {
                        // Landing plays the foot dust and step sound and clears the auto jump, so
                        // Move accepts input again.
                        m_footParticle.Play();
                        m_Grounded = true;
                        m_bAutoJump = false;
                        m_bSideCollider = false;
                        playFootSound();
                        return;
                    }
                }
            }
            m_bSideCollider = true;
        }
    }

    /// <summary>
    /// 使角色向左右翻轉，面對快速移動方向
    /// </summary>
    private void Flip()
    {
        m_FacingRight = !m_FacingRight;
        Vector3 theScale = transform.localScale;
        // Negating the x scale mirrors the character; m_fCurOffsetX uses the absolute scale, so it
        // does not change.
        theScale.x *= -1;
        transform.localScale = theScale;

        int iLength = m_particles.Length;

        for (int i = 0; i < iLength; i++)
        {
            theScale = m_particles[i].transform.localScale;
            theScale.x *= -1;
            m_particles[i].transform.localScale = theScale;

            Quaternion rotation = m_particles[i].transform.localRotation;
            // For a rotation about z only, negating the quaternion's z turns angle θ into -θ,
            // which matches the mirrored scale.
            rotation.z *= -1;
            m_particles[i].transform.localRotation = rotation;
        }
    }

    private void playFootSound()
    {
        // The first landing after the component is created plays no sound.
        if (m_bFirstGrounded == true)
        {
            m_bFirstGrounded = false;
            return;
        }
        Singleton<T_SoundMgr>.Instance.playSoundEventByName("Play_step");
    }
}
