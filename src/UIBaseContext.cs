using UnityEngine;

/// <summary>
/// base UIContext
/// </summary>

public class UIBaseContext : MonoBehaviour {

    /// <summary>
    /// Set by T_UIMgr.ShowPanel before the view's OnEnter runs.
    /// </summary>
    public UIType m_UIType;
    
}
