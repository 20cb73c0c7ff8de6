/*
 * Drives the in-game HUD. OnEnter looks up the scene's HUD objects by name once and caches them,
 * and the public Update and Play methods then change those cached objects; most of these methods
 * do nothing when a lookup failed. Two timed effects run from the per-frame Update. The first is a
 * white screen fade whose alpha is lerped until it hits 0 or 1, after which EVENT_SCREEN_FADE_END
 * is dispatched. The second is an achievement pop-up whose animator is switched to its end state
 * once its show time has passed. The achievement and special-thanks pop-ups are cleared through
 * event listeners that OnEnter registers and OnDestroy removes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHudView : UIBaseView {
	
	private Slider m_starBar;
	private GameObject m_LightBar;
	private GameObject m_LightUI;
	private GameObject m_fadeWhite;
	private GameObject m_levelTitle;
	private GameObject m_achievement;
	private GameObject m_MaskRate;
	private GameObject m_DeathCnt;
	private RawImage m_fadeImage;
	/// <summary>
	/// True while a fade is running; both fade methods ignore new requests while it is set.
	/// </summary>
	private bool m_bGradient=false;
	private bool m_bAlphaRaise =false;
	private Color m_curColor;
	private Color m_targetColor;
	private float m_curTime =0f;
	private Text m_lightTxt;
	private Text m_titleTxt;
	/// <summary>
	/// If this is set when a rising fade reaches alpha 1, Update turns the fade around toward alpha
	/// 0 instead of ending it. Both fade methods clear it.
	/// </summary>
	private bool m_bNeedFadeOut =false;
	private Text m_achievementTitleTxt;
	private Text m_achievementContentTxt;
	private Animator m_achievementAnimator;
	private bool m_bDisplayAchievement =false;
	private float m_fCurAchievementCD;
	private float m_fAchievementCD;
	private SMUITextWithTitle m_MaskRateValueTxt;
	private SMUITextWithTitle m_DeathCountTxt;
	private GameObject m_SpecialThanks;
	private Animator m_SpecialThanksAnimator;
	private Text m_SpecialThanksTxt;
	/// <summary>
	/// Fraction of a full fade per second. Color.Lerp clamps its factor at 1, so with 0.7 a fade
	/// completes after about 1/0.7 ≈ 1.43 s.
	/// </summary>
	private float m_fSpeed = 0.7f;


	public override void OnEnter (UIBaseContext context)
	{
		base.OnEnter (context);

		// GameObject.Find returns only active objects, so the objects hidden further down
		// (RawImage, LevelTitle, Achievement, SpecialThanks) must be active when OnEnter runs.
		// After this, they are reached only through the cached fields.
		m_LightBar = GameObject.Find("StarBar");
		if(m_LightBar != null)
		{
			m_starBar = m_LightBar.GetComponent<Slider>();
		}

		m_fadeWhite = GameObject.Find("RawImage");
		if(m_fadeWhite != null)
		{
			m_fadeImage = m_fadeWhite.GetComponentInChildren<RawImage>();
			m_fadeWhite.SetActive(false);
		}

		m_LightUI = GameObject.Find("LightUI");
		if(m_LightUI != null)
		{
			m_lightTxt = m_LightUI.GetComponentInChildren<Text>();
		}

		m_levelTitle = GameObject.Find("LevelTitle");
		if(m_levelTitle != null)
		{
			m_levelTitle.SetActive(false);
			m_titleTxt = m_levelTitle.GetComponent<Text>();
		}

		m_achievement = GameObject.Find("Achievement");
		if(m_achievement != null)
		{
			Transform titleTrans = m_achievement.transform.FindChild("Title");
			if(titleTrans != null)
			{
				m_achievementTitleTxt = titleTrans.GetComponent<Text>();
			}
			Transform contentTrans = m_achievement.transform.FindChild("Content");
			if(contentTrans != null)
			{
				m_achievementContentTxt = contentTrans.GetComponent<Text>();
			}
			m_achievementAnimator = m_achievement.GetComponent<Animator>();
			m_achievement.SetActive(false);
		}

		m_MaskRate = GameObject.Find("MaskRate");
		if(m_MaskRate != null)
		{
			Transform trans = m_MaskRate.transform.FindChild("RateValueTxt");
			if(trans != null)
			{
				m_MaskRateValueTxt = trans.GetComponent<SMUITextWithTitle>();
			}
			Transform trans2 = m_MaskRate.transform.FindChild("DeathValueTxt");
			if(trans2 != null)
			{
				m_DeathCountTxt = trans2.GetComponent<SMUITextWithTitle>();
			}
		}

		m_SpecialThanks = GameObject.Find("SpecialThanks");
		if(m_SpecialThanks != null)
		{
			m_SpecialThanksTxt = m_SpecialThanks.GetComponent<Text>();
			m_SpecialThanksAnimator = m_SpecialThanks.GetComponent<Animator>();
			m_SpecialThanks.SetActive(false);
		}

		// Handlers are registered by method-name string, so renaming onAchievementEnd or
		// onSpecialThanksEnd must be matched here.
		T_EventMgr.Instance.addEventListener(TriggerEvent.EVENT_ACHIEVEMENT_MOVIE_END,gameObject,"onAchievementEnd");
		T_EventMgr.Instance.addEventListener(TriggerEvent.EVENT_SPECIAL_THANKS_END,gameObject,"onSpecialThanksEnd");
	}

	public override void OnExit (UIBaseContext context)
	{
		base.OnExit (context);
	}

	public override void OnPause (UIBaseContext context)
	{
		base.OnPause (context);
	}

	public override void OnResume (UIBaseContext context)
	{
		base.OnResume (context);
	}

	/// <summary>
	/// There are no null checks here, so both StarBar and LightUI must have been found in OnEnter.
	/// </summary>
	public void InitLightUIState(bool bLightUI,bool bLightBar)
	{
		m_LightBar.SetActive(bLightBar);
		m_LightUI.SetActive(bLightUI);
	}

	public void UpdateStarBar(int per)
	{
		if(m_starBar != null)
		{
			// The integer goes straight into the slider value, so its meaning depends on the
			// slider's min and max set in the scene.
			m_starBar.value = per;
		}
	}

	/// <summary>
	/// Fades the white overlay in from alpha 0 to 1, keeping the image's current RGB. Once alpha
	/// reaches 1, the overlay is hidden again and the end event is sent.
	/// </summary>
	public void PlayScreenFadeToShow()
	{
		m_bNeedFadeOut = false;
		if(m_fadeWhite != null && !m_bGradient)
		{
			m_fadeWhite.SetActive(true);
			m_bGradient = true;
			m_bAlphaRaise = true;
			m_curTime = 0f;
			m_curColor = new Color(m_fadeImage.color.r,m_fadeImage.color.g,m_fadeImage.color.b,0);
			m_targetColor = new Color(m_curColor.r,m_curColor.g,m_curColor.b,1);
		}
	}

	/// <summary>
	/// Starts the overlay fully opaque and fades it to alpha 0. The first Update already lowers
	/// alpha below 1, so the end check fires only at 0.
	/// </summary>
	public void PlayScreenFadeToHide()
	{
		m_bNeedFadeOut = false;
		if(m_fadeWhite != null && !m_bGradient)
		{
			m_fadeWhite.SetActive(true);
			m_bGradient = true;
			m_bAlphaRaise = true;
			m_curTime = 0f;
			m_fadeImage.color = new Color(m_fadeImage.color.r,m_fadeImage.color.g,m_fadeImage.color.b,1);
			m_curColor = m_fadeImage.color;
			m_targetColor = new Color(m_curColor.r,m_curColor.g,m_curColor.b,0);
		}
	}

	public void UpdateLightUI(string txt)
	{
		if(m_lightTxt != null)
		{
			m_lightTxt.text = txt; 
		}
	}

	public void UpdateTips(string text)
	{
		if(m_titleTxt != null)
		{
			// For null or empty text only the Text component is disabled; the LevelTitle object
			// stays active.
			if(text != null && text != string.Empty)
			{
				m_titleTxt.enabled = true;
				m_titleTxt.text = text;
				m_levelTitle.SetActive(true);
			}
			else
			{
				m_titleTxt.enabled = false;
			}
		}
	}
	public void UpdateMaskRate(int rate)
	{
		if(m_MaskRate == null || m_MaskRateValueTxt == null)
		{
			return;
		}
		// A negative rate hides the whole MaskRate group, which also holds the death-count text.
		// The rate text is still written, so -1 gives "-1%".
		m_MaskRate.SetActive((rate >= 0));
		m_MaskRateValueTxt.setText(rate+"%");
	}
	public void UpdateDeathCnt(int count)
	{
		// Checks m_MaskRate as well, because the death-count text was looked up under that group.
		if(m_MaskRate == null || m_DeathCountTxt == null)
		{
			return;
		}
		m_DeathCountTxt.setText(count+"");
	}

	void Update()
	{
		if(m_bDisplayAchievement)
		{
			m_fCurAchievementCD += Time.deltaTime;
			// The isInitialized test keeps SetBool from running before the animator is ready. Once
			// the show time has passed, the end bools are set again on every later frame.
			if(m_fCurAchievementCD >= m_fAchievementCD && m_achievementAnimator != null && m_achievementAnimator.isInitialized)
			{
				m_achievementAnimator.SetBool("bShowEnd",true);
				m_achievementAnimator.SetBool("bStart",false);
			}
		}

		if(m_bGradient)
		{
			m_curTime += Time.deltaTime;
			// The lerp factor is elapsed time times m_fSpeed, clamped at 1, so alpha lands exactly
			// on 0 or 1 and the bound test below is met.
			m_fadeImage.color = Color.Lerp(m_curColor,m_targetColor,m_curTime * m_fSpeed);
			Color dstColor = m_fadeImage.color;
			// Reaching either bound finishes a phase. A rising fade with m_bNeedFadeOut set
			// restarts from the current color toward alpha 0; every other case hides the overlay
			// and sends the end event.
			if(dstColor.a <= 0.0f || dstColor.a >= 1.0f)
			{
				if(m_bAlphaRaise)
				{
					if(m_bNeedFadeOut)
					{
						m_bAlphaRaise = false;
						m_curTime = 0f;
						m_curColor = m_fadeImage.color;
						m_targetColor = new Color(m_curColor.r,m_curColor.g,m_curColor.b,0);
					}
					else
					{
						m_bGradient = false;
						m_fadeWhite.SetActive(false);
						SendScreenFadeEndMsg();
					}
				}
				else
				{
					m_bGradient = false;
					m_fadeWhite.SetActive(false);
					SendScreenFadeEndMsg();
				}

			}
		}
	}

	void SendScreenFadeEndMsg()
	{
		// Sent once at the end of every fade, whether it rose or fell.
		TriggerEvent e = new TriggerEvent(
			TriggerEvent.EVENT_SCREEN_FADE_END,
			0,
			0);
		T_EventMgr.Instance.dispatchEvent(e);
	}

	/// <summary>
	/// Writes the title and content, starts the pop-up animation and arms the timer; after
	/// fShowTime seconds of Update, the animator is sent to its end state. IsPlayingAchievement
	/// stays true until EVENT_ACHIEVEMENT_MOVIE_END reaches onAchievementEnd, not merely until the
	/// timer expires.
	/// </summary>
	public void PlayAchievement(string title,string content,float fShowTime)
	{
		if(m_achievement != null)
		{
			m_achievement.SetActive(true);
			if(m_achievementTitleTxt != null)
			{
				m_achievementTitleTxt.text = title;
			}
			if(m_achievementContentTxt != null)
			{
				m_achievementContentTxt.text = content;
			}
			if(m_achievementAnimator != null)
			{
				m_achievementAnimator.SetBool("bStart",true);
				m_achievementAnimator.SetBool("bShowEnd",false);
			}
			m_fAchievementCD = fShowTime;
			m_fCurAchievementCD = 0.0f;
			m_bDisplayAchievement = true;
			m_bIsPlayingAchievement = true;
		}
	}

	public void PlaySpecialThanks(string content)
	{
		// A second call is ignored while the credits object is active; it works again once
		// onSpecialThanksEnd hides the object.
		if(m_SpecialThanksTxt != null && !m_SpecialThanks.activeSelf)
		{
			m_SpecialThanksTxt.text = content;
			if(m_SpecialThanksAnimator != null)
			{
				m_SpecialThanksAnimator.Play("Credit");
			}
			m_SpecialThanks.SetActive(true);
		}
	}

	/// <summary>
	/// Set by PlayAchievement and cleared only in onAchievementEnd.
	/// </summary>
	bool m_bIsPlayingAchievement = false;
	public bool IsPlayingAchievement()
	{
		return m_bIsPlayingAchievement;
	}

	void OnDestroy()
	{
		// The Unity-object truth test skips removal when the event manager no longer exists.
		if(T_EventMgr.Instance) 
		{
			T_EventMgr.Instance.removeEventListener(TriggerEvent.EVENT_ACHIEVEMENT_MOVIE_END,gameObject); 
			T_EventMgr.Instance.removeEventListener(TriggerEvent.EVENT_SPECIAL_THANKS_END,gameObject);
		}
	}

	void onAchievementEnd(TriggerEvent evt)
	{
		m_bIsPlayingAchievement = false;
		// T_AchievementMgr (listening since boot) hears the end first, while this pop-up still
		// counts as playing: the next one in its queue starts here.
		Singleton<T_AchievementMgr>.Instance.CheckAchievementCanPlay();
	}

	void onSpecialThanksEnd(TriggerEvent evt)
	{
		// Hiding the object lets PlaySpecialThanks run again.
		if(m_SpecialThanks != null)
		{
			m_SpecialThanks.SetActive(false);
		}
	}
}
