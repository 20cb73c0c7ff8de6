/*
 * Holds one world position, m_vPos, and has no behavior.
 */
using UnityEngine;

public class TriggerInfo
{
	public Vector3 m_vPos;
}
