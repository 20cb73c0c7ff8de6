/*
 * Shows a localized title, fetched by m_iWordsID, with caller-supplied text appended after it in
 * the same Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMUITextWithTitle : SMUIComponent 
{
    // 文本的ID
    public int m_iWordsID;


    private Text m_Text;

    // 此文本内容
    private string m_strWords;



    void Start()
    {
        initComponent();
    }


    /// <summary>
    /// Initializes lazily if called before Start. Null or empty text leaves the current display
    /// unchanged.
    /// </summary>
    public void setText(string text)
    {
        if (m_Text == null)
        {
            initComponent();
        }

        // 如果没有文本组件，什么也不用做
        if (m_Text != null && text != null && text != string.Empty)
        {
            m_Text.text = m_strWords + text;
        }
    }



    public void initComponent()
    {
        m_Text = GetComponent<Text>();

        T_ConfigMgr.Instance.GetLocalizedWordsByID(m_iWordsID, out m_strWords);
    }

}
