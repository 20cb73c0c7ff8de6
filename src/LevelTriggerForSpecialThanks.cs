/*
 * Plays special-thanks entry m_iLocalizationID on every role entry; IDs of zero or below do
 * nothing.
 */
using UnityEngine;

// 特别感谢
public class LevelTriggerForSpecialThanks : SMComponent 
{
	// 国际化ID
	public int m_iLocalizationID;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (T_UtilityMgr.isRole(other.tag))
		{
			if (m_iLocalizationID > 0)
			{
				Singleton<T_LevelMgr>.Instance.PlaySpecialThanksByID(m_iLocalizationID);
			}
		}
	}
}
