/*
 * Base panel view whose lifecycle hooks do nothing until a subclass overrides them. DestroySelf
 * removes the panel's whole GameObject at the end of the frame.
 */
using UnityEngine;

/// <summary>
/// base UIView
/// </summary>

public abstract class UIBaseView : MonoBehaviour {

    public virtual void OnEnter(UIBaseContext context)
    {

    }

    public virtual void OnExit(UIBaseContext context)
    {

    }

    public virtual void OnPause(UIBaseContext context)
    {

    }

    public virtual void OnResume(UIBaseContext context)
    {

    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
