/*
 * Starts the dying animation when the object wakes; the animation's end clears the flag and tells
 * T_LevelMgr.
 */
using UnityEngine;

public class PlayerDeathController : SMComponent
{
    private Animator m_Animator;

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
        playDeathMovie();
    }

    public void playDeathMovie()
    {
        if (m_Animator != null)
        {
            m_Animator.SetBool("bDying", true);
        }
    }

    /// <summary>
    /// Without an Animator this does nothing, so the level manager is not told.
    /// </summary>
    public void onDeathMovieEnded()
    {
        if (m_Animator != null)
        {
            m_Animator.SetBool("bDying", false);
            Singleton<T_LevelMgr>.Instance.onDeathMovieEnded();
        }
    }
}
