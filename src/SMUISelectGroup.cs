/*
 * Collects every SMUISelectOption beneath it on Start. When one is chosen, it marks that option
 * selected and every other option unselected.
 */
using UnityEngine;

public class SMUISelectGroup : SMUIComponent 
{
    private SMUISelectOption[] m_options;

    private int m_iOptionSize;

    void Start()
    {
        m_options = GetComponentsInChildren<SMUISelectOption>();

        m_iOptionSize = m_options.Length;
    }



    public void onSelectOption(SMUISelectOption option)
    {
        for (int loop = 0; loop < m_iOptionSize; loop++)
        {
            m_options[loop].setSelected(m_options[loop] == option);
        }
    }

}
