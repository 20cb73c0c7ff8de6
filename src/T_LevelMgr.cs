/*
 * Runs one level's lifetime as a singleton component: InitLevelByID reads the level's config,
 * instantiates the level, player, optional shadow, cameras, canvas and fog from Resources, then
 * sets music, lighting and the HUD; DestroyLevel tears those instances down again. During play,
 * Update counts level time and checks whether the characters stand in their doors, which after a
 * delay requests the next level. A death runs PrepareToRespawn, then onDeathMovieEnded,
 * DestroyByRespawn and Respawn, which sends each character back along a transfer effect whose end
 * event places it again. A coroutine drains light points over time, and the points drive the small
 * player light, ambient intensity and the HUD star bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Static fields belong to the type and persist across level loads; this class never clears
/// m_mainCamera or the two death instances, so later levels reuse them.
/// </summary>
public class T_LevelMgr : Singleton<T_LevelMgr>
{
	/// <summary>
	/// Resources.Load paths; m_strLevelPath and m_strTexturePath are folder prefixes that
	/// InitLevelByID joins with the configured level name and fog picture name.
	/// </summary>
	public static string m_strCameraFollowPath =		"Prefabs/Camera/FollowCamera";
	public static string m_strCameraUIPath =			"Prefabs/Camera/UICamera";
	public static string m_strCameraPerspectivePath =	"Prefabs/Camera/PerspectiveCamera";
	public static string m_strCanvasPath =				"Prefabs/UI/Canvas";
	public static string m_strLevelPath =				"Prefabs/Level/";
	public static string m_strPlayerPath =				"Prefabs/Player/PrefabPlayer";
	public static string m_strShadowPath =				"Prefabs/Player/PrefabPlayerShadow";
	public static string m_strMaskPath =				"Prefabs/Level/LevelMask";
	public static string m_strTexturePath =				"Prefabs/Texture/";
	/// <summary>
	/// Object names, not paths: InitLevelByID looks them up as children of the level instance,
	/// InitLevelByEditor scene-wide with GameObject.Find.
	/// </summary>
	public static string m_strPlayerRespawnPoint =		"PlayerRespawnPoint";
	public static string m_strShadowRespawnPoint =		"ShadowRespawnPoint";
	public static string m_strPlayerDeathPath =			"Prefabs/Player/PrefabPlayerDeath";
	public static string m_strShadowDeathPath =			"Prefabs/Player/PrefabShadowDeath";
	public static string m_strPlayerTransferPath =		"Prefabs/Effect/EffectTransfer";
	public static string m_strShadowTransferPath =		"Prefabs/Effect/EffectTransfer";
	public static string m_strPlayerTransferCurvePath =	"Prefabs/Effect/EffectTransferCurve"; 
	public static string m_strShadowTransferCurvePath =	"Prefabs/Effect/EffectTransferCurve";
	public static string m_strPlayerBornEffectPath =	"Prefabs/Effect/BornHero";
	public static string m_strShadowBornEffectPath =	"Prefabs/Effect/BornShadow";
	public static string m_strTeleportEffectPath =		"Prefabs/Effect/EffectTeleport";
	public static string m_strPlayerDeathEffectPath =	"Prefabs/Effect/EffectPlayerDeath";
	public static string m_strPlayerDeathSignalPath =	"Prefabs/Effect/DeathPosSignal";
	/// <summary>
	/// Current scene instances, set by InitLevelByID or InitLevelByEditor and cleared by
	/// DestroyLevel.
	/// </summary>
	public static GameObject		m_levelInst;
	public static GameObject        m_playerInst;
	public static GameObject        m_shadowInst;
	public static GameObject		m_mainCamera; 
	public static GameObject        m_cameraFollowInst;
	public static GameObject        m_cameraUIInst;
	public static GameObject        m_cameraPerspective;
	public static GameObject        m_fogInst;
	public static GameObject		m_canvas;
    public static GameObject		m_playerDeathInst;
    public static GameObject		m_shadowDeathInst;
    public static Transform         m_playerRespawnPoint; 
	public static Transform         m_shadowRespawnPoint;
    public static GameObject        m_doorPlayer;
    public static GameObject        m_doorShadow;

	private UIHudController             m_hudController;
    private PlayerController            m_playerController;
    private PlayerController            m_shadowController;
    private PlayerControllerBase		m_playerControllerBase;
    private PlayerControllerBase        m_shadowControllerBase;

    /// <summary>
    /// Set by UpdatePlayerStateByTag as a character enters or leaves its door; CheckWin reads them
    /// and the three load methods clear them.
    /// </summary>
    private bool                        m_bPlayerWin;
    private bool                        m_bShadowWin;
    /// <summary>
    /// Set when CheckWin starts the ending, so the win sequence runs once per level; onWinMovieEnd
    /// refuses to load unless it is set.
    /// </summary>
    private bool                        m_bLevelEnding;
    /// <summary>
    /// Set by the first of LoadLevelByID, ReloadLevel or LoadNextLevel so later calls return early
    /// and Update stops; InitLevelByID clears it for the new level.
    /// </summary>
    private bool						m_bPendingKill;
    private bool                        m_bLightDec;
    /// <summary>
    /// Handle of the running Lighting coroutine, kept so CheckWin and DestroyLevel can stop that
    /// exact instance.
    /// </summary>
    private IEnumerator                 m_lighting;
    private Light                       m_playerLightSmall;
    /// <summary>
    /// Points drain by m_iUpdateLightMSec / m_iMSecPerPoint each tick and are shown as a percentage
    /// of m_iMaxLightPoints; these three come from SetLightParam.
    /// </summary>
    private int                         m_iCurLightPoints;
    private int                         m_iMaxLightPoints;
    private int                         m_iMSecPerPoint;  
    private int                         m_iUpdateLightMSec;
    /// <summary>
    /// Collected lights against the level's required count; reaching the count shows the doors in
    /// UpdateLightUI.
    /// </summary>
    private int                         m_iMaxLightCnt;
    private int                         m_iCurLightCnt;
	
	/// <summary>
	/// Ambient intensity at 100 percent light; the 0 percent value comes from the level config. The
	/// player point light range spans 3 to 5 the same way.
	/// </summary>
	private float						m_fAmibentIntensityMax = 3.5f;
	private float						m_fAmibentIntensityMin;
	private float						m_fPlayerPointLightMin = 3.0f;
	private float						m_fPlayerPointLightMax = 5.0f;

	private string						m_strCurLevelTips;

    /// <summary>
    /// Guards onDeathMovieEnded so only one respawn is scheduled per death episode, even if it is
    /// called more than once; Respawn clears it.
    /// </summary>
    private bool						m_bAlreadyDying;
	private string						m_strDeathAudio = "Play_sfx_dead";
    private GameObject					m_PoolRoot;
	
	/// <summary>
	/// Timing handed to TransferBezier.StartTransfer, plus the delay before the curve effect object
	/// is hidden after arrival.
	/// </summary>
	private float                       m_fTransferTime = 0.8f;
	private float                       m_fAccelerationSpeed = -3.0f;
	private float                       m_fTransferDelayTime = 0.5f;
	
	/// <summary>
	/// Objects for the respawn transfer in StartDeadTransferEffectByTag, created once and reused.
	/// </summary>
	private TransferBezier				m_playerTransferLine;
	private TransferBezier				m_shadowTransferLine;
	private GameObject					m_playerTransferDead;
	private GameObject					m_shadowTransferDead;
	
	/// <summary>
	/// Objects for the in-level transfer in StartTransferEffectByTag, kept apart from the respawn
	/// ones; PlayerTransferEnd and ShadowTransferEnd hide these.
	/// </summary>
	private TransferBezier              m_playerTransferBezier;
	private TransferBezier              m_shadowTransferBezier;
	private GameObject					m_playerTransfer;
	private GameObject					m_shadowTransfer;
	
	private GameObject					m_deathSignalRoot;
	/// <summary>
	/// Every death position in the current level, cleared only by InitLevelByID; ShowAllDeathPoint
	/// draws them all at the win.
	/// </summary>
	private List<Vector3>				m_aCurLevelDeathPos = new List<Vector3>();
	
	/// <summary>
	/// Divisor that turns the raw mask rate into a percentage in UpdateMaskRate; 0 turns the
	/// scaling off.
	/// </summary>
	private int                         m_iMaskRateBase;

	private bool						m_bPlayerTransfering;
	private bool						m_bShadowTransfering;
    private bool                        m_bSomeoneDying;

    /// <summary>
    /// Seconds spent in the level, reset by InitLevelByID and advanced in Update.
    /// </summary>
    private float                       m_fLevelLasting;

    /// <summary>
    /// Only E_PLAYER_ENTER_DOOR counts as a win in UpdatePlayerStateByTag; the other state clears
    /// the flag.
    /// </summary>
    public enum ePlayerWinState
    {
        E_PLAYER_ENTER_DOOR,
        E_PLAYER_EXIT_DOOR
    }


	/// <summary>
	/// Registers the two transfer-end handlers by name as strings, so these method names must match
	/// the strings passed here.
	/// </summary>
	void Start () 
	{
        Singleton<T_EventMgr>.Instance.addEventListener(TransferEvent.EVENT_TRANSFER_END,      gameObject, "OnTransferEnd");
		Singleton<T_EventMgr>.Instance.addEventListener(TransferEvent.EVENT_DEAD_TRANSFER_END, gameObject, "OnDeadTransferEnd");
	}
	
	/// <summary>
	/// Ends an in-level transfer: moves the character to the target, then after 0.5 s hides the
	/// curve effect object and reactivates the character that StartTransferEffectByTag had
	/// deactivated. The teleport effect spawns at the arrival point at once.
	/// </summary>
	void OnTransferEnd(TransferEvent evt)
	{
		if(T_UtilityMgr.isPlayer(evt.strValue))
		{
			m_playerInst.transform.position = evt.vTargetPoint;
			StartCoroutine(PlayerTransferEnd(m_fTransferDelayTime));
			StartCoroutine(TransferShowPlayerDelay(0.5f));
			GameObject.Instantiate(Resources.Load(m_strTeleportEffectPath), m_playerInst.transform.position, Quaternion.identity);
		}
		else if(T_UtilityMgr.isShadow(evt.strValue))
		{
			m_shadowInst.transform.position = evt.vTargetPoint;
			StartCoroutine(ShadowTransferEnd(m_fTransferDelayTime));
			StartCoroutine(TransferShowShadowDelay(0.5f));
			GameObject.Instantiate(Resources.Load(m_strTeleportEffectPath), m_shadowInst.transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Ends a respawn transfer: unlike OnTransferEnd, the character is activated at once at the
	/// target, together with a birth effect.
	/// </summary>
	void OnDeadTransferEnd(TransferEvent evt)
	{
		if(T_UtilityMgr.isPlayer(evt.strValue))
		{
			m_playerInst.transform.position = evt.vTargetPoint;
			m_playerInst.SetActive(true);
			StartCoroutine(PlayerTransferEnd(m_fTransferDelayTime));
			GameObject.Instantiate(Resources.Load(m_strPlayerBornEffectPath), m_playerInst.transform.position, Quaternion.identity);
		}
		else if(T_UtilityMgr.isShadow(evt.strValue))
		{
			m_shadowInst.transform.position = evt.vTargetPoint;
			m_shadowInst.SetActive(true);
			StartCoroutine(ShadowTransferEnd(m_fTransferDelayTime));
			GameObject.Instantiate(Resources.Load(m_strShadowBornEffectPath), m_shadowInst.transform.position, Quaternion.identity);
		}
	}
	
	public int getNextLevel(int curLevel)
	{
		return 0;
	}
    /// <summary>
    /// Used when the game starts from an already open scene: instead of spawning, it finds the
    /// respawn points, characters and the Level-tagged object by name or tag, so Respawn and the
    /// handlers have their references. Does nothing unless the editor-start flag is set.
    /// </summary>
    public void InitLevelByEditor()
    {
        if (Singleton<T_GameMgr>.Instance.m_bStartByEditor)
        {
            if (m_PoolRoot == null)
            {
                m_PoolRoot = new GameObject("PoolRoot");
				m_PoolRoot.transform.SetParent(null);
            }

            // Find RespawnPoint 
            GameObject temp = GameObject.Find(m_strPlayerRespawnPoint);
            if (temp != null)
            {
                m_playerRespawnPoint = temp.transform;
            }

            temp = GameObject.Find(m_strShadowRespawnPoint);
            if (temp != null)
            {
                m_shadowRespawnPoint = temp.transform;
            }

            m_playerInst = GameObject.Find("PrefabPlayer");
            m_shadowInst = GameObject.Find("PrefabPlayerShadow");
            if (m_playerInst != null)
            {
                m_playerController = m_playerInst.GetComponent<PlayerController>();
            }
            if (m_shadowInst != null)
            {
                m_shadowController = m_shadowInst.GetComponent<PlayerController>();
            }

            m_levelInst = GameObject.FindGameObjectWithTag("Level");

			// Death signals are parented to the level so they go with it when the level is
			// destroyed.
			if(m_deathSignalRoot == null && m_levelInst != null)
			{
				m_deathSignalRoot = new GameObject("DeathSignalRoot");
				m_deathSignalRoot.transform.SetParent(m_levelInst.transform);
			}
        }
    }

	public GameObject getPoolRoot()
	{
		return m_PoolRoot;	
	}

    /// <summary>
    /// Builds the level with the given config ID. Order matters: the player must exist before the
    /// follow camera and fog mask point at it, the UI camera before the canvas binds to it, and the
    /// HUD before light and mask values are pushed to it. Returns true whenever the config knows
    /// the ID, even if the level prefab fails to load; on false nothing is spawned and only the
    /// resets at the top take effect.
    /// </summary>
    public bool InitLevelByID(int ID)
    {
        // Clearing this re-enables Update and lets the next load request through.
        m_bPendingKill = false;
        LevelInfo curLevel = new LevelInfo();

        m_doorPlayer = null;
        m_doorShadow = null;

        m_playerController          = null;
        m_shadowController          = null;
        m_bLevelEnding              = false;
        m_strCurLevelTips           = string.Empty;
        m_iMaskRateBase             = 0;
        m_fLevelLasting             = 0.0f;

        if (m_PoolRoot == null)
        {
            m_PoolRoot = new GameObject("PoolRoot");
			m_PoolRoot.transform.SetParent(null);

        }
		
		m_aCurLevelDeathPos.Clear();

        if (Singleton<T_ConfigMgr>.Instance.GetLevelInfoByID(ID, ref curLevel))
        {
            string curLevelTips = string.Empty;
            if (Singleton<T_ConfigMgr>.Instance.GetLocalizedWordsByID(curLevel.TipsID, out curLevelTips))
            {
                m_strCurLevelTips = curLevelTips;
            }
            m_iMaskRateBase = curLevel.BaseMaskRate;

            m_iMaxLightCnt  = curLevel.LightCnt;
            m_iCurLightCnt  = 0;

            m_bLightDec = curLevel.IsLightDec;
            m_fAmibentIntensityMin = curLevel.AmbientIntensityMin;

            m_levelInst = Instantiate(Resources.Load(m_strLevelPath + curLevel.LevelName)) as GameObject;
            if (m_levelInst != null)
            {
				// Found under the level instance, not scene-wide, so only this level's point
				// counts; without it no player is spawned.
				m_playerRespawnPoint = m_levelInst.transform.Find(m_strPlayerRespawnPoint); ;
                if (m_playerRespawnPoint != null)
                {
                    m_playerInst = Instantiate(Resources.Load(m_strPlayerPath)) as GameObject;
					m_playerInst.SetActive(false);
                    if (m_playerInst != null)
                    {
                        m_playerInst.transform.position = m_playerRespawnPoint.position;
                        // The config scale applies to x and y only; z stays 1.
                        m_playerInst.transform.localScale = new Vector3(curLevel.PlayerScale, curLevel.PlayerScale, 1.0f);
						m_playerInst.SetActive(true);
						Transform t;
						t = m_playerInst.transform.Find("Light Big");
						if(t != null)
						{
							
						}

						t = m_playerInst.transform.Find("Light Small");
						if(t != null)
						{
							m_playerLightSmall = t.GetComponent<Light>();
						}

                        m_playerController = m_playerInst.GetComponent<PlayerController>();
						m_playerControllerBase = m_playerInst.GetComponent<PlayerControllerBase>();
						if( m_playerControllerBase != null )
						{
							m_playerControllerBase.updatePlayerOffset();
						}
                    }
                }
                // Doors are found scene-wide and hidden until the level's light count is reached
                // in UpdateLightUI.
                m_doorPlayer = GameObject.Find("DoorPlayer");
                if (m_doorPlayer != null)
                {
                    m_doorPlayer.gameObject.SetActive(false);
                }

                // Without a shadow, m_shadowInst keeps the null that DestroyLevel left, and
                // CheckWin and Update then treat the level as shadowless.
                if (curLevel.HasShadow)
                {
					m_shadowRespawnPoint = m_levelInst.transform.Find(m_strShadowRespawnPoint);
                    if (m_shadowRespawnPoint != null)
                    {
                        m_shadowInst = Instantiate(Resources.Load(m_strShadowPath)) as GameObject;
						m_shadowInst.SetActive(false);
                        m_shadowInst.transform.localScale = new Vector3(curLevel.PlayerScale, curLevel.PlayerScale, 1.0f);
						m_shadowInst.SetActive(true);
                        if (m_shadowInst != null)
                        {
                            m_shadowInst.transform.position = m_shadowRespawnPoint.position;
                            m_shadowController = m_shadowInst.GetComponent<PlayerController>();
                            
							m_shadowControllerBase = m_shadowInst.GetComponent<PlayerControllerBase>();
							if( m_shadowControllerBase != null )
							{
								m_shadowControllerBase.updatePlayerOffset();
							}
						}
                    }

                    m_doorShadow = GameObject.Find("DoorShadow");
                    if (m_doorShadow != null)
                    {
                        m_doorShadow.gameObject.SetActive(false);
                    }
                }

				// The scene's main camera is cached once and only hidden or shown across levels,
				// never destroyed.
				if( m_mainCamera == null)
				{
					m_mainCamera = GameObject.Find("MainCamera");
				}
				// curCamera is switched only in the follow branch, so the twirl and bloom settings
				// below go to the follow camera when one is used and to the main camera otherwise.
				GameObject curCamera = m_mainCamera;

				// Perspective takes precedence over follow; both hide the scene camera, and a
				// level with neither shows it again.
				if(curLevel.IsPerspectiveCamera)//Use Perspective Camera
				{
					if(m_mainCamera != null)
					{
						m_mainCamera.SetActive(false);
					}

					m_cameraPerspective = Instantiate(Resources.Load(m_strCameraPerspectivePath)) as GameObject;
					if (m_cameraPerspective != null)
					{
					}
				}
				else if (curLevel.IsCameraFollow)//Use Camera Follow 
				{
					if(m_mainCamera != null)
					{
						m_mainCamera.SetActive(false);
					}

					m_cameraFollowInst = Instantiate(Resources.Load(m_strCameraFollowPath)) as GameObject;
					if (m_cameraFollowInst != null)
					{
						if (curLevel.CameraFollowPos != null)
						{
							Vector3 followPos = new Vector3(curLevel.CameraFollowPos.PosX, curLevel.CameraFollowPos.PosY, curLevel.CameraFollowPos.PosZ);
							m_cameraFollowInst.transform.position = followPos;
						}

						// The follow camera tracks the player and is clamped to the configured
						// boundary when one is given.
						CameraFollowWithBoundary cameraFollow = m_cameraFollowInst.GetComponent("CameraFollowWithBoundary") as CameraFollowWithBoundary;
						if (cameraFollow != null)
						{
							cameraFollow.target = m_playerInst.transform;
							if (curLevel.CameraFollowBoundary != null)
							{
								cameraFollow.boundaryLeftX = curLevel.CameraFollowBoundary.BoundaryLeftX;
								cameraFollow.boundaryRightX = curLevel.CameraFollowBoundary.BoundaryRightX;
								cameraFollow.boundaryTopY = curLevel.CameraFollowBoundary.BoundaryTopY;
								cameraFollow.boundaryBottonY = curLevel.CameraFollowBoundary.BoundaryBottonY;
							}
						}

						curCamera = m_cameraFollowInst;
					}
				} 
				else //Use Level Camera
				{
					m_mainCamera.SetActive(true);
				}
				
				if(curCamera != null)
				{
					TwirlAnim twirlAnim = curCamera.GetComponent<TwirlAnim>();
					if(twirlAnim != null)
					{
						twirlAnim.enabled = curLevel.IsTwirl;
					}
					
					UnityStandardAssets.ImageEffects.Twirl twirlImg = curCamera.GetComponent<UnityStandardAssets.ImageEffects.Twirl>();
					if(twirlImg != null)
					{
						twirlImg.enabled = curLevel.IsTwirl;
					}
					
					UnityStandardAssets.ImageEffects.Bloom bloomImg = curCamera.GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
					if(bloomImg != null)
					{
						bloomImg.bloomIntensity = curLevel.BloomIntensity;
					}
				}

                // Created once and kept until DestroyLevel; the canvas below needs it as its world
                // camera.
                initUICamera();

                if (m_cameraUIInst != null)
                {
                    // A level may carry its own Canvas child; otherwise the shared canvas prefab
                    // is spawned.
                    Transform canvas = m_levelInst.transform.Find("Canvas");
                    if (canvas == null)
                    {
                        m_canvas = Instantiate(Resources.Load(m_strCanvasPath)) as GameObject;
                    }
                    else
                    {
                        m_canvas = canvas.gameObject;
                    }

                    if (m_canvas != null)
                    {
						// Parented under the level so that destroying m_levelInst in DestroyLevel
						// removes the canvas too.
						m_canvas.transform.SetParent(m_levelInst.transform);
                        Canvas curCanvas = m_canvas.GetComponent<Canvas>();
                        if (curCanvas != null)
                        {
                            curCanvas.worldCamera = m_cameraUIInst.GetComponent<Camera>();
                        }
                    }
                }

                // The fog mask follows both characters and takes its texture from the texture
                // folder plus the level's fog picture name.
                if (curLevel.IsUseFog)
                {
                    m_fogInst = Instantiate(Resources.Load(m_strMaskPath)) as GameObject;
                    if (m_fogInst != null)
                    {
                        MaskController maskController = m_fogInst.GetComponent("MaskController") as MaskController;
                        if (maskController != null)
                        {
                            if (m_playerInst != null)
                            {
                                maskController.player = m_playerInst.transform;
                            }
                            if (m_shadowInst != null)
                            {
                                maskController.playerE = m_shadowInst.transform;
                            }
                        }

                        MeshRenderer curRenderer = m_fogInst.GetComponent<MeshRenderer>();
                        if (curRenderer != null)
                        {
                            Object curTexture = Resources.Load(m_strTexturePath + curLevel.FogPicName);
                            if (curTexture != null)
                            {
                                Texture2D curTex = curTexture as Texture2D;
                                if (curTex != null)
                                {
                                    curRenderer.material.mainTexture = curTex;
                                }
                            }
                        }
                    }
                }

                // Falls back to the game-wide default track when the level names none; an empty
                // ambient name stops the current ambient instead.
                string strBGMusic = curLevel.BGMusic != null ? curLevel.BGMusic : T_ConfigMgr.m_stGameCfg.DefaultBGMusic;
                if (strBGMusic != null)
                {
                    Singleton<T_SoundMgr>.Instance.playMusicEventByName(strBGMusic);
                }

                if (curLevel.BGAmbient != null && curLevel.BGAmbient != string.Empty)
                {
                    Singleton<T_SoundMgr>.Instance.playAmbientEventByName(curLevel.BGAmbient);
                }
                else
                {
                    Singleton<T_SoundMgr>.Instance.StopCurAmbient();
                }

                // Starting ambient light; when light drains, the Lighting coroutine runs up to its
                // first yield inside StartCoroutine and replaces this at once, if points are above
                // 0 and the small light was found.
                RenderSettings.ambientIntensity = curLevel.AmbientIntensity;

                // Calling UpdateLightUI here also shows the doors at once in a level whose light
                // count is 0.
                UIBaseController curController = Singleton<T_UIMgr>.Instance.ShowPanel("Hud");
                if (curController != null)
                {
                    m_hudController = (UIHudController)curController;
                    m_hudController.initLightUIState(m_iMaxLightCnt != 0, m_bLightDec);
                    UpdateLightUI();
                    // 0 starts the mask display at zero when fog is on; -1 skips the percentage
                    // scaling in UpdateMaskRate.
                    UpdateMaskRate(curLevel.IsUseFog ? 0 : -1);
                    UpdateDeathCnt();
                }

                // Starting points come from the config; the Lighting coroutine is started only for
                // levels with light drain.
                m_iCurLightPoints = curLevel.DefaultPlayerLightPoints;
                if (m_bLightDec)
                {
                    m_lighting = Lighting();
                    StartCoroutine(m_lighting);
                }

				// A drama panel needs both IDs above 0 and takes priority over tips; either panel
				// locks both characters' input.
				if(curLevel.DramaTitleID > 0 && curLevel.DramaID > 0)
				{
					UIFullScreenDramaController curDrama  =  (UIFullScreenDramaController)Singleton<T_UIMgr>.Instance.ShowPanel("FullScreenDrama");
					if(curDrama != null)
					{
						curDrama.SetFullScreenDrama(curLevel.DramaTitleID, curLevel.DramaID);
						SetPlayerInputState(true);
					}
				}
				else if (m_strCurLevelTips != null && m_strCurLevelTips != string.Empty)
				{
					UIFullScreenTipsController curController2 = (UIFullScreenTipsController)Singleton<T_UIMgr>.Instance.ShowPanel("FullScreenTips");
					if (curController2 != null)
					{
						curController2.SetFullScreenTips(m_strCurLevelTips);
						SetPlayerInputState(true);
					}
				}
				
				// Recreated here because ClearCurDeathSignals or destroying the previous level may
				// have removed the old root.
				if(m_deathSignalRoot == null)
				{
					m_deathSignalRoot = new GameObject("DeathSignalRoot");
					m_deathSignalRoot.transform.SetParent(m_levelInst.transform);
				}
            }
            
            // Runs even if the level prefab failed to load, since only a config miss returns
            // false.
            Singleton<T_AchievementMgr>.Instance.resetCurLevelDeathCnt();
            
            Singleton<T_ConfigMgr>.Instance.SaveDataOnInit(curLevel.ID);

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Creates the UI camera on the first call only and returns the cached one afterwards.
    /// </summary>
    public GameObject initUICamera()
    {
        if (m_cameraUIInst == null)
        {
            m_cameraUIInst = Instantiate(Resources.Load(m_strCameraUIPath)) as GameObject;
        }

        return m_cameraUIInst;
    }

    public void ShowLevelTips()
    {
        if (m_hudController != null)
        {
            m_hudController.UpdateTitleTxt(m_strCurLevelTips);
        }
    }

    public string GetCurLevelTips()
    {
        return m_strCurLevelTips;
    }
   
    // light
    public void SetLightParam(int maxPoints, int pointsPerStar, int mSecPerPoint, int updateLightMSec)
    {
        m_iMaxLightPoints = maxPoints;
        m_iMSecPerPoint = mSecPerPoint;
        m_iUpdateLightMSec = updateLightMSec;
    }

    /// <summary>
    /// True from the first PrepareToRespawn of an episode until Respawn completes.
    /// </summary>
    public bool isDying()
    {
        return m_bSomeoneDying;
    }

	/// <summary>
	/// Hides a character and sends it to vEnd through the reusable dead-transfer effect;
	/// OnDeadTransferEnd shows it again when the dead-transfer end event arrives. A tag that is not
	/// the player but passes isRole drives the shadow.
	/// </summary>
	public void StartDeadTransferEffectByTag(string tag, Vector3 vEnd)
	{
        if(T_UtilityMgr.isPlayer(tag))
		{
			if(m_playerInst != null)
			{
				m_playerInst.SetActive(false);
				// Spawned inactive on first use and reused by later respawns.
				if(m_playerTransferDead == null)
				{
					m_playerTransferDead = GameObject.Instantiate(Resources.Load(m_strPlayerTransferPath)) as GameObject;
					m_playerTransferDead.SetActive(false);
				}
				
				m_playerTransferLine = m_playerTransferDead.GetComponent<TransferBezier>();
				m_playerTransferLine.StartTransfer(tag, m_playerInst.transform.position, vEnd, m_fTransferTime, m_fAccelerationSpeed, true);
			}
		}
        else if(T_UtilityMgr.isRole(tag) && m_shadowInst != null)
        {
			m_shadowInst.SetActive(false);
			if(m_shadowTransferDead == null)
			{
				m_shadowTransferDead = GameObject.Instantiate(Resources.Load(m_strShadowTransferPath)) as GameObject;
				m_shadowTransferDead.SetActive(false);
			}
			
			m_shadowTransferLine = m_shadowTransferDead.GetComponent<TransferBezier>();
			m_shadowTransferLine.StartTransfer(tag, m_shadowInst.transform.position, vEnd, m_fTransferTime, m_fAccelerationSpeed, true);
        }
	}
	
	/// <summary>
	/// Same flow as StartDeadTransferEffectByTag, but with the curve effect, false as the last
	/// StartTransfer argument, and OnTransferEnd bringing the character back.
	/// </summary>
	public void StartTransferEffectByTag(string tag, Vector3 vEnd)
	{
        if(T_UtilityMgr.isPlayer(tag))
		{
			if(m_playerInst != null)
			{
				m_playerInst.SetActive(false);
				if(m_playerTransfer == null)
				{
					m_playerTransfer = GameObject.Instantiate(Resources.Load(m_strPlayerTransferCurvePath)) as GameObject;
					m_playerTransfer.SetActive(false);
				}
				
				m_playerTransferBezier = m_playerTransfer.GetComponent<TransferBezier>();
				m_playerTransferBezier.StartTransfer(tag, m_playerInst.transform.position, vEnd, m_fTransferTime, m_fAccelerationSpeed, false);
			}
		}
        else if(T_UtilityMgr.isRole(tag) && m_shadowInst != null)
        {
            m_shadowInst.SetActive(false);
			if(m_shadowTransfer == null)
			{
				m_shadowTransfer = GameObject.Instantiate(Resources.Load(m_strShadowTransferCurvePath)) as GameObject;
				m_shadowTransfer.SetActive(false);
			}
			
			m_shadowTransferBezier = m_shadowTransfer.GetComponent<TransferBezier>();
			m_shadowTransferBezier.StartTransfer(tag, m_shadowInst.transform.position, vEnd, m_fTransferTime, m_fAccelerationSpeed, false);
        }
	}

    /// <summary>
    /// Restores the level after a death: input back on, death bodies hidden, platforms reset,
    /// controllers reinitialised, then each character flies to its respawn point. Needs a player
    /// respawn point; the shadow is sent only if its point exists.
    /// </summary>
    public void Respawn()
    {
        Singleton<T_LevelMgr>.Instance.SetPlayerInputState(false);

        if (m_playerDeathInst != null)
        {
            m_playerDeathInst.SetActive(false);
        }

        if (m_shadowDeathInst != null)
        {
            m_shadowDeathInst.SetActive(false);
        }

        // Platforms reset before the characters are sent back, so they arrive to the start state.
        ResetPlatform();

        if (m_playerController != null)
        {
            m_playerController.initPlayer();
        }

        if (m_shadowController != null)
        {
            m_shadowController.initPlayer();
        }

		StartDeadTransferEffectByTag("Player", m_playerRespawnPoint.position);
		if(m_shadowRespawnPoint != null)
		{
			StartDeadTransferEffectByTag("Shadow", m_shadowRespawnPoint.position);
		}

		// Clearing both flags lets the next death start a new episode and schedule its own
		// respawn.
		m_bAlreadyDying = false;
        m_bSomeoneDying = false;
    }

    /// <summary>
    /// Handles one character's death. Several calls before Respawn share one episode: only the
    /// first clears the old death signals and reports the death type to achievements, while each
    /// call records its own position. Input is locked, the character is hidden and a death body
    /// plays at its position and scale.
    /// </summary>
    public void PrepareToRespawn(string tag, eDeathType type)
    {
		if(!m_bSomeoneDying)
		{
			ClearCurDeathSignals();
            Singleton<T_AchievementMgr>.Instance.onDeathByType(type);
			m_bSomeoneDying = true;
		}

		// Each death adds a signal under a fresh root, since the episode's first death destroyed
		// the previous one.
		if(T_UtilityMgr.isPlayer(tag) && m_playerInst != null)
		{
			AddCurLevelDeathPoint(m_playerInst.transform.position);
		}
		else if(T_UtilityMgr.isShadow(tag) && m_shadowInst != null)
		{
			AddCurLevelDeathPoint(m_shadowInst.transform.position);
		}
		
		Singleton<T_SoundMgr>.Instance.playSoundEventByName(m_strDeathAudio);
        // Passing true here is what the death and win paths use to lock movement; Respawn passes
        // false to hand control back.
        Singleton<T_LevelMgr>.Instance.SetPlayerInputState(true);

        if (T_UtilityMgr.isPlayer(tag) && m_playerInst != null)
        {
			m_playerInst.SetActive(false);
            // The first death spawns the body prefab; later ones reactivate it and replay its
            // movie explicitly.
            if (m_playerDeathInst == null)
            {
                m_playerDeathInst = Instantiate(Resources.Load(m_strPlayerDeathPath)) as GameObject;
            }
            else
            {
                m_playerDeathInst.SetActive(true);
                PlayerDeathController controller = m_playerDeathInst.GetComponentInChildren<PlayerDeathController>();
                if (controller != null)
                {
                    controller.playDeathMovie();
                }
            }

            if (m_playerDeathInst != null)
            {
                m_playerDeathInst.transform.position = m_playerInst.transform.position;
                m_playerDeathInst.transform.localScale = m_playerInst.transform.localScale;
				GameObject.Instantiate(Resources.Load(m_strPlayerDeathEffectPath), m_playerDeathInst.transform.position, Quaternion.identity);
            }
        }

        // The shadow branch also spawns the player's death effect prefab.
        if (T_UtilityMgr.isShadow(tag) && m_shadowInst != null)
        {
            if (m_shadowController != null)
            {
                m_shadowController.setInputState(false);
            }
            m_shadowInst.SetActive(false);

            if (m_shadowDeathInst == null)
            {
                m_shadowDeathInst = Instantiate(Resources.Load(m_strShadowDeathPath)) as GameObject;
            }
            else
            {
                m_shadowDeathInst.SetActive(true);
                PlayerDeathController controller = m_shadowDeathInst.GetComponentInChildren<PlayerDeathController>();
                if (controller != null)
                {
                    controller.playDeathMovie();
                }
            }
			
			if (m_shadowDeathInst != null)
			{
				m_shadowDeathInst.transform.position = m_shadowInst.transform.position;
				m_shadowDeathInst.transform.localScale = m_shadowInst.transform.localScale;
				GameObject.Instantiate(Resources.Load(m_strPlayerDeathEffectPath), m_shadowDeathInst.transform.position, Quaternion.identity);
			}
        }
    }

    /// <summary>
    /// Schedules one respawn per episode; m_bAlreadyDying blocks repeat calls until Respawn clears
    /// it.
    /// </summary>
    public void onDeathMovieEnded()
    {
		if(m_bAlreadyDying)
		{
			return;
		}
		m_bAlreadyDying = true;

        StartCoroutine(DestroyByRespawn(0.2f));
    }

	/// <summary>
	/// Despawns every pooled object first, then respawns after the delay, 0.2 s as called here.
	/// </summary>
	IEnumerator DestroyByRespawn (float time) 
	{
		PoolManager.Pools.DespawnAll();
		
		yield return new WaitForSeconds(time);

		Respawn();
		StopCoroutine(DestroyByRespawn(0.2f));
	}

	/// <summary>
	/// Hides the curve transfer effect object after the delay, once the character has arrived.
	/// </summary>
	IEnumerator PlayerTransferEnd (float time) 
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine(PlayerTransferEnd(m_fTransferDelayTime));
		
		if(m_playerTransfer != null)
		{
			m_playerTransfer.SetActive(false);
		}
	}

	IEnumerator ShadowTransferEnd (float time) 
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine(ShadowTransferEnd(m_fTransferDelayTime));
		
		if(m_shadowTransfer != null)
		{
			m_shadowTransfer.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the player again 0.5 s after an in-level transfer ends; m_playerInst must still be set
	/// then.
	/// </summary>
	IEnumerator TransferShowPlayerDelay(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine(TransferShowPlayerDelay(time));
		m_playerInst.SetActive(true);
	}

	IEnumerator TransferShowShadowDelay(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine(TransferShowShadowDelay(time));
		m_shadowInst.SetActive(true);
	}

	/// <summary>
	/// Asks each SMComponent under the level to reset; inactive objects are skipped, since
	/// GetComponentsInChildren without an argument returns only active ones.
	/// </summary>
	public void ResetPlatform()
	{
		if(m_levelInst != null)
		{
			SMComponent[] components = m_levelInst.transform.GetComponentsInChildren<SMComponent>();
			foreach(SMComponent comp in components)
			{
				comp.checkReset();
			}
		}
	}

    /// <summary>
    /// Closes all UI, stops the light drain and destroys the spawned instances; the canvas and
    /// death signal root go with m_levelInst as its children, and the scene's main camera is left
    /// alone. UnloadUnusedAssets then releases Resources assets nothing references any more.
    /// </summary>
    public void DestroyLevel()
    {
        Singleton<T_UIMgr>.Instance.CloseAllPanel();

        if (m_lighting != null)
        {
            StopCoroutine(m_lighting);
        }

        if (m_playerInst != null)
        {
            Destroy(m_playerInst);
            m_playerInst = null;
        }

        if (m_shadowInst != null)
        {
            Destroy(m_shadowInst);
            m_shadowInst = null;
        }

        if (m_fogInst != null)
        {
            Destroy(m_fogInst);
            m_fogInst = null;
        }

        if (m_cameraFollowInst != null)
        {
            Destroy(m_cameraFollowInst);
            m_cameraFollowInst = null;
        }

        if (m_cameraPerspective != null)
        {
            Destroy(m_cameraPerspective);
            m_cameraPerspective = null;
        }

        if (m_levelInst != null)
        {
            Destroy(m_levelInst);
            m_levelInst = null;
        }

        if (m_cameraUIInst != null)
        {
            Destroy(m_cameraUIInst);
            m_cameraUIInst = null;
        }

		Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only the exact tags Player and Shadow are recognised; other tags are ignored.
    /// </summary>
    public void UpdatePlayerStateByTag(string tagName, ePlayerWinState state)
    {
        bool bWin = (state == ePlayerWinState.E_PLAYER_ENTER_DOOR) ? true : false;
        if (tagName == "Player")
        {
            m_bPlayerWin = bWin;
        }
        else if (tagName == "Shadow")
        {
            m_bShadowWin = bWin;
        }
    }

    /// <summary>
    /// Points are not capped here; updateLighting caps only the displayed percentage at 100.
    /// </summary>
    public void AddPoints(int points)
    {
        m_iCurLightPoints += points;
        updateLighting();
    }

    public void PlayeScreenFadeToShow()
    {
        if (m_hudController != null)
        {
            m_hudController.PlayScreenFadeToShow();
        }
    }

    public void PlayScreenFadeToHide()
    {
        if (m_hudController != null)
        {
            m_hudController.PlayerScreenFadeToHide();
        }
    }

    /// <summary>
    /// Counts one collected light and refreshes the HUD, which may show the doors.
    /// </summary>
    public void AddLightUI()
    {
        m_iCurLightCnt ++;
        UpdateLightUI();
    }

    public void setPlayerMovieMode(bool bMovie)
    {
        if (m_playerController != null)
        {
            m_playerController.playerMovieMode(bMovie);
        }
    }

    /// <summary>
    /// Moves a character directly, with no transfer effect.
    /// </summary>
    public void setPlayerToPos(string tag, Vector3 pos)
    {
        if (tag == "Player" && m_playerInst != null)
        {
            m_playerInst.transform.position = pos;
        }
        else if (tag == "Shadow" && m_shadowInst != null)
        {
            m_shadowInst.transform.position = pos;
        }
    }

    private void UpdateLightUI()
    {
        if (m_hudController != null)
        {
            m_hudController.UpdateLightUI(m_iCurLightCnt, m_iMaxLightCnt);
        }

        // With a count of 3 the doors appear on the third light; with 0 they appear at the first
        // call.
        if (m_iCurLightCnt >= m_iMaxLightCnt)
        {
            if (m_doorPlayer != null)
            {
                m_doorPlayer.gameObject.SetActive(true);
            }
            if (m_doorShadow != null)
            {
                m_doorShadow.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scales a raw mask rate by the level base into a percentage and sends it to the HUD. Example:
    /// rate 30 with base 60 gives 30 * 100 / 60 = 50. A negative rate, or a base of 0, passes
    /// through unchanged, so -1 stays -1.
    /// </summary>
    public int UpdateMaskRate(int rate)
    {
        int curRate = rate;

        if (rate >= 0 && m_iMaskRateBase > 0)
        {
            curRate = rate * 100 / m_iMaskRateBase;
        }

        if (m_hudController != null) 
        {
            m_hudController.UpdateMaskRate(curRate);
        }

        return curRate;
    }

    public void UpdateDeathCnt()
    {
        if (m_hudController != null)
        {
            m_hudController.UpdateDeathCnt(Singleton<T_AchievementMgr>.Instance.getDeathCnt());
        }
    }

    /// <summary>
    /// Applies only to the controllers that exist, so a shadowless level touches the player alone.
    /// </summary>
    public void SetPlayerInputState(bool bNoInput)
    {
        if (m_playerController != null)
        {
            m_playerController.setInputState(bNoInput);
        }

        if (m_shadowController != null)
        {
            m_shadowController.setInputState(bNoInput);
        }
    }

    /// <summary>
    /// Each of the three load methods works once per level: m_bPendingKill blocks repeats until
    /// InitLevelByID clears it. The win flags are cleared after the request so the next level
    /// starts without them.
    /// </summary>
    public void LoadLevelByID(int id)
    {
		if(m_bPendingKill)
		{
			return;
		}
		m_bPendingKill = true;
		
        Singleton<T_GameMgr>.Instance.LoadLevelByID(id);
        m_bPlayerWin = false;
        m_bShadowWin = false;
    }

	public void ReloadLevel()
	{
		if(m_bPendingKill)
		{
			return;
		}
		m_bPendingKill = true;

		Singleton<T_GameMgr>.Instance.ReloadLevel();
		m_bPlayerWin = false;
		m_bShadowWin = false;
	}

    public void LoadNextLevel()
    {
		if(m_bPendingKill)
		{
			return;
		}
		m_bPendingKill = true;

        Singleton<T_GameMgr>.Instance.LoadNexLevel();
        m_bPlayerWin = false;
        m_bShadowWin = false;
    }

    public void PlayAchievementByID(int id)
    {
        if (m_hudController != null)
        {
            m_hudController.PlayAchievementByID(id);
        }
    }

    public void PlaySpecialThanksByID(int id)
    {
        if (m_hudController != null)
        {
            m_hudController.PlaySpecialThanksByID(id);
        }
    }

    public bool IsPlayingAchievement()
    {
        if (m_hudController != null)
        {
            return m_hudController.IsPlayingAchievement();
        }

        return false;
    }

    /// <summary>
    /// Called every frame from Update. The level ends when the player is in its door and the shadow
    /// is too or there is none; m_bLevelEnding makes the ending run once, and it never runs when
    /// the game started from the editor.
    /// </summary>
    private void CheckWin()
    {
		if(Singleton<T_GameMgr>.Instance.m_bStartByEditor)
		{
			return;
		}
		
        if (!m_bLevelEnding && m_bPlayerWin)
        {
            if (m_shadowInst == null || m_bShadowWin)
            {
				// All death signals of the level are shown, doors lit, the drain stopped and input
				// locked, then the next level is requested 2.5 s later.
				ShowAllDeathPoint();
                ActiveDoorEffect();
                m_bLevelEnding = true;
                if (m_lighting != null)
                {
                    StopCoroutine(m_lighting);
                }

                SetPlayerInputState(true);

                StartCoroutine(DelayExec(2.5f));
            }
        }
    }

    /// <summary>
    /// Turns on each door's child named active, when present.
    /// </summary>
    private void ActiveDoorEffect()
    {
        if (m_doorPlayer != null)
        {
            Transform temp = m_doorPlayer.transform.Find("active");
            if (temp != null)
            {
                temp.gameObject.SetActive(true);
            }
        }

        if (m_doorShadow != null)
        {
            Transform temp = m_doorShadow.transform.Find("active");
            if (temp != null)
            {
                temp.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ignored unless an ending is in progress; otherwise requests the next level.
    /// </summary>
    private void onWinMovieEnd()
    {
        if (!m_bLevelEnding)
        {
            return;
        }

        StopCoroutine(DelayExec(1.0f));
        LoadNextLevel();
    }

    IEnumerator DelayExec(float time)
    {
        yield return new WaitForSeconds(time);
        onWinMovieEnd();
    }

    IEnumerator Lighting()
    {
        while (true)
        {
            // Light only drains while points remain. The loop itself never exits: CheckWin and
            // DestroyLevel stop it.
            if (m_iCurLightPoints > 0)
            {
                decLighting();
            }
            // The interval is in milliseconds, so 500 gives a 0.5 s wait. A
            // value of 0 yields every frame.
            yield return new WaitForSeconds(m_iUpdateLightMSec / 1000.0f);
        }
    }

	private void decLighting()
	{
        // Integer division: 500 ms per tick and 100 ms per point drain 5 points a tick, while 50
        // ms per tick and 100 ms per point give 0 and nothing drains. Points are then clamped at
        // 0.
        int dec = m_iUpdateLightMSec / m_iMSecPerPoint;
        m_iCurLightPoints -= dec;
        m_iCurLightPoints = (m_iCurLightPoints < 0) ? 0 : m_iCurLightPoints;
        
		updateLighting();
	}

    /// <summary>
    /// Does nothing, the HUD star bar included, when the player has no Light Small child.
    /// </summary>
    private void updateLighting()
    {
        if (m_playerLightSmall == null)
        {
            return;
        }
		
		// Example: 30 of 60 points is 50 percent, so the range is 3 + (5 - 3) * 0.5 = 4, and with
		// an ambient minimum of 1.5 the intensity is 1.5 + (3.5 - 1.5) * 0.5 = 2.5. At 90 of 60
		// the percent is 150 and is cut to 100.
		int percent = m_iCurLightPoints * 100 / m_iMaxLightPoints;
        percent = (percent > 100) ? 100 : percent;
        m_hudController.UpdateStarBar(percent);

		float dif = (m_fPlayerPointLightMax - m_fPlayerPointLightMin) * percent / 100.0f;
        m_playerLightSmall.range = m_fPlayerPointLightMin + dif;

		dif = (m_fAmibentIntensityMax - m_fAmibentIntensityMin) * percent / 100.0f;
		RenderSettings.ambientIntensity = m_fAmibentIntensityMin + dif;
    }

	/// <summary>
	/// Destroying the root removes every signal under it; AddCurLevelDeathPoint and
	/// ShowAllDeathPoint rebuild it when needed.
	/// </summary>
	private void ClearCurDeathSignals()
	{
		if(m_deathSignalRoot != null)
		{
			Destroy(m_deathSignalRoot);
			m_deathSignalRoot = null;
		}
	}

	/// <summary>
	/// The position is kept even without a level instance; only the visible signal needs the level.
	/// </summary>
	private void AddCurLevelDeathPoint(Vector3 point)
	{
		m_aCurLevelDeathPos.Add(point);
		if(m_levelInst != null)
		{
			if(m_deathSignalRoot == null)
			{
				m_deathSignalRoot = new GameObject("DeathSignalRoot");
				m_deathSignalRoot.transform.SetParent(m_levelInst.transform);
			}
			
			GameObject obj = GameObject.Instantiate(Resources.Load( m_strPlayerDeathSignalPath )) as GameObject;
			if(obj != null)
			{
				obj.transform.SetParent(m_deathSignalRoot.transform);
				obj.transform.position = point;
			}
		}
	}

	/// <summary>
	/// Replaces the current episode's signals with one for every death recorded in the level.
	/// </summary>
	private void ShowAllDeathPoint()
	{
		ClearCurDeathSignals();

		if(m_levelInst != null)
		{
			if(m_deathSignalRoot == null)
			{
				m_deathSignalRoot = new GameObject("DeathSignalRoot");
				m_deathSignalRoot.transform.SetParent( m_levelInst.transform );
			}
			
			int cnt = m_aCurLevelDeathPos.Count;
			for (int i = 0; i < cnt; i++)
			{
				GameObject obj = GameObject.Instantiate(Resources.Load( m_strPlayerDeathSignalPath )) as GameObject;
				if(obj != null)
				{
					obj.transform.SetParent(m_deathSignalRoot.transform);
					obj.transform.position = m_aCurLevelDeathPos[i];
				}
			}
		}
	}

    /// <summary>
    /// A pending load freezes both the timer and the win check.
    /// </summary>
    void Update()
    {
        if (m_bPendingKill)
        {
            return;
        }
		
		// The clock stops once the player, and the shadow if the level has one, are at their doors.
		if (!m_bPlayerWin || (m_shadowInst != null && !m_bShadowWin))
		{
			m_fLevelLasting += Time.deltaTime;
		}
		CheckWin();
    }

    /// <summary>
    /// Seconds since InitLevelByID, stopped at the doors and frozen while a load is pending.
    /// </summary>
    public float GetCurLevelLastingTime()
    {
        return m_fLevelLasting;
    }
}
