/*
 * Shows the main menu's option toggles and a tips line. The toggles come from the inspector array,
 * and exactly one is marked selected at a time, starting with the first one on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainView : UIBaseView
{
	public Transform[] m_toggles;
    public Text m_tipsText;

    void Start()
    {
        initOption();
    }

    public override void OnEnter(UIBaseContext context)
	{
		base.OnEnter(context);
    }

    public override void OnExit(UIBaseContext context)
	{
		base.OnExit(context);
    }

    public override void OnPause(UIBaseContext context)
	{
		base.OnPause(context);
    }

    public override void OnResume(UIBaseContext context)
	{
		base.OnResume(context);
    }

    private void initOption()
    {
        if (m_toggles.Length == 0)
        {
            return;
        }
		for(int i = 0;i < m_toggles.Length;i++)
		{
            if (m_toggles[i] != null)
            {
                SMUISelectOption option = m_toggles[i].GetComponent<SMUISelectOption>();
                if (option != null)
                {
                    option.init();
                    // setSelected is used only for this starting state; later changes go through
                    // switchSelected.
                    option.setSelected(i == 0);
                }
            }
		}
    }

    public bool chooseOptionByIndex(int index)
    {
        // A negative index is not rejected here; the controller filters those out before calling.
        if(m_toggles == null || m_toggles.Length <= index)
        {
            return false;
        }
		for(int i = 0;i < m_toggles.Length;i++)
		{
            if (m_toggles[i] != null)
            {
                SMUISelectOption option = m_toggles[i].GetComponent<SMUISelectOption>();
                if (option != null)
                {
                    // Switches the chosen toggle on and every other one off.
                    option.switchSelected(i == index);
                }
            }
		}
        return true;
    }
    public void setTips(string desc)
    {
        if(m_tipsText != null)
        {
            // Null becomes an empty string, so any old text is cleared.
            m_tipsText.text = desc != null ? desc : string.Empty;
        }
    }

    public int getToggleCnt()
    {
        // The controller uses this as the exclusive upper bound for indices.
        return m_toggles.Length;
    }
}
