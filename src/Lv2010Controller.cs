/*
 * Runs a two-stage interaction. The first DoTrigger shows the sprout, the tree animation and the
 * tree camera. Then onCameraAnimEnd fades the screen, hides the tree camera and the sprout, and
 * shows the bouncy steps and the trigger collection. Each later DoTrigger moves the player over
 * m_fMovingTime to the Player_trail object while the follow camera moves toward the trail camera.
 * After that the player is parented to the trail and put in movie mode until
 * onCameraTrailAnimationEnd releases them. Start finds the children by name and gives both cameras
 * the game's perspective FOV.
 */
using UnityEngine;

public class Lv2010Controller : SMComponent, ITriggerTarget
{
    public GameObject m_treeCameraObj;
    public GameObject m_trailCameraObj;
    public GameObject m_bouncySteps;

    private GameObject m_sproutAnim;

    private GameObject m_treeAnim;
    private GameObject m_trailAnim;
    private GameObject m_playerTrailObj;

    private Camera m_treeCamera;
    private Camera m_trailCamera;
    private GameObject m_triggerCollections;

    private PlayerController m_playerController;

    /// <summary>
    /// Start and end of the player's move toward the trail; Update interpolates between them while
    /// m_bMoving is set.
    /// </summary>
    private Vector3 m_vStartPos;
    private Vector3 m_vTargetPos;
    private bool m_bMoving = false;
    private float m_fCurTime = 0.0f;
    /// <summary>
    /// Length of the move in seconds; it is also passed to the follow camera so both take the same
    /// time.
    /// </summary>
    private float m_fMovingTime = 0.4f;

    /// <summary>
    /// False until the first DoTrigger; it selects the grow stage over the trail stage.
    /// </summary>
    private bool m_bDramaAlreadyTriggered;

    #region Mono

    // Use this for initialization
    void Start()
    {
        m_bDramaAlreadyTriggered = false;

        Transform sproutAnim = transform.FindChild("sproutAnim");
        if (sproutAnim != null)
        {
            m_sproutAnim = sproutAnim.gameObject;
            m_sproutAnim.SetActive(false);
        }

        Transform treeAnim = transform.FindChild("Tree_anim");
        if (treeAnim != null)
        {
            m_treeAnim = treeAnim.gameObject;
        }

        if (m_treeCameraObj != null)
        {
            m_treeCamera = m_treeCameraObj.GetComponent<Camera>();
        }

        Transform trailAnim = transform.FindChild("Trail");
        if (trailAnim != null)
        {
            m_trailAnim = trailAnim.gameObject;
            if(m_trailAnim != null)
            {
                Transform playerTrailObj = m_trailAnim.transform.FindChild("Player_trail");
                if(playerTrailObj != null)
                {
                    m_playerTrailObj = playerTrailObj.gameObject;
                }
            }
        }

        if (m_trailCameraObj != null)
        {
            m_trailCamera = m_trailCameraObj.GetComponent<Camera>();
        }

        // The bouncy steps are hidden only when the Player_trail child was found.
        if (m_playerTrailObj != null)
        {
            m_bouncySteps.SetActive(false);
        }

        // When the level manager has not set them, the player and follow camera are found by
        // object name, because the next line reads a component from the player.
        if (T_LevelMgr.m_playerInst == null)
        {
            T_LevelMgr.m_playerInst = GameObject.Find("PrefabPlayer");
        }

        if (T_LevelMgr.m_cameraFollowInst == null)
        {
            T_LevelMgr.m_cameraFollowInst = GameObject.Find("FollowCamera");
        }
        m_playerController = T_LevelMgr.m_playerInst.GetComponent<PlayerController>();

        Transform triggerCollections = transform.FindChild("TriggerCollectionG");
        if(triggerCollections != null)
        {
            m_triggerCollections = triggerCollections.gameObject;
            m_triggerCollections.SetActive(false);
        }

        updateFOV();
    }

    void updateFOV()
    {
        float fFov = Singleton<T_GameMgr>.Instance.getPrespectiveFOV();
        if (m_treeCamera != null)
        {
            m_treeCamera.fieldOfView = fFov;
        }

        if (m_trailCamera != null)
        {
            m_trailCamera.fieldOfView = fFov;
        }
    }

    // Update 玩家向轨迹移动
    void Update()
    {
        if (m_bMoving)
        {
            m_fCurTime += Time.deltaTime;
            // Vector3.Lerp clamps t to [0,1], so an overshoot on the last frame still lands on the
            // target. Example: 0.4 s at 0.1 s per frame gives t = 0.25, 0.5, 0.75, 1.0.
            T_LevelMgr.m_playerInst.transform.position = Vector3.Lerp(m_vStartPos, m_vTargetPos, m_fCurTime / m_fMovingTime);

            if (m_fCurTime >= m_fMovingTime)
            {
                m_bMoving = false;

                // The trail animation starts only after the player has reached the trail position.
                startTrailAnim();
            }
        }
    }
    #endregion
    #region ITriggerTarget
    public void DoTrigger(GameObject obj = null, TriggerInfo value = null)
    {
        if (!m_bDramaAlreadyTriggered)
        {
            onTriggerGrowup();
            m_bDramaAlreadyTriggered = true;
        }
        else
        {
            // Every call after the first starts the move again from the player's current position.
            onTriggerTrail();
        }       
    }

    public void DoEnterTrigger()
    {
        
    }

    public void DoExitTrigger()
    {
       
    }
    #endregion
    #region event
    // 相机结束, 屏幕淡入
    public void onCameraAnimEnd()
    {
        Singleton<T_LevelMgr>.Instance.PlayScreenFadeToHide();
        m_treeCamera.enabled = false;
        m_treeCameraObj.SetActive(false);

        m_sproutAnim.SetActive(false);

        m_bouncySteps.SetActive(true);

        m_triggerCollections.SetActive(true);
    }

    // 触发生长属性
    public void onTriggerGrowup()
    {
        m_sproutAnim.SetActive(true);
        m_treeAnim.SetActive(true);
        m_treeCameraObj.SetActive(true);

        Singleton<T_SoundMgr>.Instance.playSoundEventByName("Play_sfx_tree");
        
    }

    // 触发轨迹属性
    public void onTriggerTrail()
    {
        m_fCurTime = 0.0f;
        m_vTargetPos = m_playerTrailObj.transform.position;
        m_vStartPos = T_LevelMgr.m_playerInst.transform.position;
        m_bMoving = true;

        if (T_LevelMgr.m_cameraFollowInst != null)
        {
            CameraFollowWithBoundary followCamera = T_LevelMgr.m_cameraFollowInst.GetComponent<CameraFollowWithBoundary>();
            if (followCamera != null)
            {
                // The same duration as the player's move, so the camera and the player arrive
                // together.
                followCamera.MoveToTarget(m_trailCamera.transform.position, m_fMovingTime);
            }
        }
    }

    public void startTrailAnim()
    {
        // Parenting makes the player follow the animated Player_trail object while movie mode is
        // on.
        T_LevelMgr.m_playerInst.transform.SetParent(m_playerTrailObj.transform);
        m_playerController.playerMovieMode(true);

        m_trailAnim.SetActive(true);
        m_trailCameraObj.SetActive(true);
    }

    // 轨迹花开结束
    public void onCameraTrailAnimationEnd()
    {
        m_playerController.playerMovieMode(false);
        T_LevelMgr.m_playerInst.transform.SetParent(null);
        // The player is returned to the scene root, and the follow camera is placed where the
        // trail camera was, so the view continues from that spot.
        T_LevelMgr.m_cameraFollowInst.transform.position = m_trailCameraObj.transform.position;

        m_trailCameraObj.SetActive(false);
    }
    #endregion
}
