/*
 * Base panel controller that holds the context and view set by ShowPanel and forwards each
 * lifecycle call to the view with that context. setViewer must run before any forwarding method or
 * destroyPanel, since each of them dereferences m_viewer.
 */
using UnityEngine;

/// <summary>
/// base UI controller
/// </summary>

public class UIBaseController : MonoBehaviour {

    protected UIBaseContext m_context;
    protected UIBaseView m_viewer;
	
    public void setContext(UIBaseContext context)
    {
        this.m_context = context;
    }

    public void setViewer(UIBaseView view)
    {
        this.m_viewer = view;
    }

    public virtual void onToggle(bool isOn)
    {
        this.gameObject.SetActive(isOn);
    }

    public virtual void destroyPanel()
    {
        m_viewer.DestroySelf();
    }

    public virtual void OnEnter()
    {
        m_viewer.OnEnter(m_context);
    }

    public virtual void OnExit()
    {
        m_viewer.OnExit(m_context);
    }

    public virtual void OnPause()
    {
        m_viewer.OnPause(m_context);
    }

    public virtual void OnResume()
    {
        m_viewer.OnResume(m_context);
    }
}
