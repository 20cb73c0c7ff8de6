/*
 * Plays the inherited m_strAudio through the sound manager. It plays once at Start, or on the
 * first role entry when m_bIsTrigger is set. Reset re-arms the entry play only when m_bNeedReset
 * is set, and OnDestroy stops the sound by the ID it kept.
 */
using UnityEngine;

// 动画中播放的声音Player
public class AnimSoundPlayer : SMComponent
{
	// 是否触发式触发
	public bool m_bIsTrigger = false;

	private uint m_iPlayID;

	private bool m_bAlreadyPlayed = false;

	void Start()
	{
		if (!m_bIsTrigger)
		{
			playAudio();
		}
	}

	public override void Reset()
	{
		if (m_bNeedReset)
		{
			m_bAlreadyPlayed = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!m_bAlreadyPlayed)
		{
			if (T_UtilityMgr.isRole(other.tag))
			{
				playAudio();

				m_bAlreadyPlayed = true;
			}
		}
	}

	void playAudio()
	{
		if (m_strAudio != null && m_strAudio != string.Empty)
		{
			m_iPlayID = Singleton<T_SoundMgr>.Instance.playSpecialSound(m_strAudio);
		}
	}

	void OnDestroy()
	{
        // m_iPlayID stays 0 until a sound is started, so a zero ID skips the stop.
        if (m_iPlayID > 0)
        {
            if (Singleton<T_SoundMgr>.Instance)
            {
                Singleton<T_SoundMgr>.Instance.stopSpecialSoundByID(m_iPlayID);
            }
        }
	}
}
