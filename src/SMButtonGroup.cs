/*
 * Keeps its child switches exclusive by setting every collected switch except the pressed one off.
 */
using UnityEngine;

public class SMButtonGroup : SMComponent 
{
	private SMButtonSwitch[] m_buttons;
	private int m_iButtonSize;
	
	// Use this for initialization
	void Start ()
	{
		m_buttons = GetComponentsInChildren<SMButtonSwitch>();
		m_iButtonSize = m_buttons.Length;
	}
	
	public void onButtonDown( SMButton button )
	{
		for( int i = 0; i < m_iButtonSize; i++ )
		{
			// A caller that is not an SMButtonSwitch matches none, so all go off.
			if( m_buttons[i] != button )
			{
				m_buttons[i].SetState( false );
			}
		}
	}
}
