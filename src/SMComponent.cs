/*
 * Shared base giving components an overridable Reset, run through checkReset only when
 * m_bNeedReset is set, and a sound helper.
 */
using UnityEngine;

public class SMComponent : MonoBehaviour 
{
	public string m_strAudio = string.Empty;
	public bool m_bNeedReset = true;
	
	public virtual void checkReset()
	{
		if( m_bNeedReset )
		{
			Reset();
		}
	}

	public virtual void Reset()
	{
		
	}
	
	public virtual void playAudio( string strAudio = "" )
	{
		// A non-empty argument wins; otherwise m_strAudio plays if set, else nothing.
		if( strAudio != string.Empty )
		{
			Singleton<T_SoundMgr>.Instance.playSoundEventByName( strAudio );
		}
		else if( m_strAudio != null && m_strAudio != string.Empty )
		{
			Singleton<T_SoundMgr>.Instance.playSoundEventByName( m_strAudio );
		}
	}
}
