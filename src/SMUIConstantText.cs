/*
 * On Start, fills the sibling Text with the localized string for m_iWordsID. The authored text
 * stays if the ID is not positive, no Text exists, or the lookup fails.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SM UI常量文字组件,用于显示不需要从FLASH过来的文字
/// 比如一些说明类的，不需要动态变化的文字都可以使用此文字组件
/// 如果此文字要随组而动，将此脚本挂在此文字的子节点上
/// </summary>
public class SMUIConstantText : SMUIComponent 
{
    // 文本的ID
    public int m_iWordsID;


    private Text m_Text;
    // 此文本内容
    private string m_strWords;

    void Start()
    {
        m_Text = GetComponent<Text>();

        // 如果没有Text组件及ID 那么此字为空
        if (m_iWordsID > 0 && m_Text != null && T_ConfigMgr.Instance.GetLocalizedWordsByID(m_iWordsID, out m_strWords))
        {
            m_Text.text = m_strWords;
        }
    }
}
