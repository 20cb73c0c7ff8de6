/*
 * Plays a configured dialogue section line by line in the Cinematic panel. showCinematicByID loads
 * the words and section config, subscribes to four view events and starts the view. Each
 * edgeShowMsg or gradientHideMsg makes onShowCinematic show the next line, and gradientShowMsg
 * hides the current text. After the last line it sends an end event and hides the cinematic, and
 * edgeHideMsg then closes the panel. An interrupt replaces the remaining lines with one interrupt
 * line and sends an interrupt event.
 */
using UnityEngine;

public class UICinematicController : UIBaseController {

    bool m_bIsInCinematicMode = false;

    UICinematicView m_CV;
    WordsSectionInfo m_curInfo;
    WordsInfo m_curWordInfo;
    int m_iCurWordIndex;
    int m_iWordLen;
    bool m_bCanInterrupt = false;
    bool m_bNeedInterruptWords = false;
    bool m_bIsInterrupting = false;

    bool m_bLockInput = false;

    //cinematic params initialization
    public bool showCinematicByID(int id, int sectionID, bool bCanInterrupt)
    {
        // Index 0 draws the panel before its canvas siblings. A call is refused while a cinematic
        // is running, or for an id or sectionID of 0.
        transform.SetSiblingIndex(0);
        //the condition for regular case
        if (m_bIsInCinematicMode || id == 0 || sectionID == 0)
            return false;


        if (m_CV == null)
        {
            m_CV = (UICinematicView)m_viewer;
        }


        //add listener
        if (m_CV != null)
        {
            m_CV.showCinematic();

            m_CV.gradientShowMsg += this.onShowCinematicText;
            m_CV.gradientHideMsg += this.onHiddenCinematicText;
            m_CV.edgeShowMsg += this.onShowCinematic;
            m_CV.edgeHideMsg += this.onHiddenCinematic;
        }

        //if m_curInfo is not existed, init it
        if (m_curWordInfo == null
            && !Singleton<T_ConfigMgr>.Instance.GetWordsInfoByID(id, out m_curWordInfo))
            return false;


        // Config is loaded only while these fields are null, and each new panel instance starts
        // with both null.
        if (m_curInfo == null
            && !Singleton<T_ConfigMgr>.Instance.GetWordsSectionInfo(id, sectionID, out m_curInfo))
            return false;

        m_bCanInterrupt = bCanInterrupt;

        m_bLockInput = m_curInfo.LockInput;

        m_bNeedInterruptWords = false;
        m_bIsInterrupting = false;
        m_bIsInCinematicMode = true;
        m_iCurWordIndex = 0;
        // Example: with 3 contents, onShowCinematic shows indexes 0, 1 and 2, and its fourth call
        // sends the end event.
        m_iWordLen = m_curInfo.Contents.Length;


        //echo wwise sound
        if (m_curInfo != null && m_curInfo.SoundName != null && m_curInfo.SoundName != string.Empty)
        {
            Singleton<T_SoundMgr>.Instance.playSoundEventByName(m_curInfo.SoundName);
        }

        // When the section locks input, this true is paired with false in onHiddenCinematic as the
        // panel closes.
        if (m_bLockInput)
        {
            Singleton<T_LevelMgr>.Instance.SetPlayerInputState(true);
        }
        return true;
    }

    //player interrupt current cinematic controlled by UI
    public bool interruptCinematic()
    {
        // Refused when no cinematic is running, when it is not interruptible, when it is already
        // interrupting, and once every line has been shown.
        if (!m_bIsInCinematicMode || !m_bCanInterrupt || m_bNeedInterruptWords)
            return false;

        if (m_iCurWordIndex < m_iWordLen)
        {
            // Only the flag is set here. The switch to the interrupt line happens on the view's
            // next event, in onShowCinematic.
            m_bNeedInterruptWords = true;
            sendInterruptMsg();
            return true;
        }
        else
            return false;
    }

    //hiding gradient end caller
    public void onShowCinematic()
    {
        if (m_CV == null) return;

        // While interrupting, the first event shows the interrupt line and the next one hides the
        // cinematic without sending the end event.
        if (m_bNeedInterruptWords)
        {
            if (!m_bIsInterrupting && m_curWordInfo != null)
            {
                m_CV.showText(m_curWordInfo.InterruptWordsID);
                m_bIsInterrupting = true;
            }
            else
                m_CV.HiddenCinematic();

            return;

        }

        if (m_iCurWordIndex < m_iWordLen)
        {
            m_CV.showText(m_curInfo.Contents[m_iCurWordIndex].ID);
            m_iCurWordIndex++;
        }
        else
        {
            sendEndMsg();
            m_CV.HiddenCinematic();
        }
    }

    //showing gradient end caller
    public void onHiddenCinematic()
    {
        if (m_bLockInput)
        {
            Singleton<T_LevelMgr>.Instance.SetPlayerInputState(false);
        }
        // Closing through the manager runs OnExit, destroys the view and removes the entry, so a
        // later cinematic creates a fresh controller.
        Singleton<T_UIMgr>.Instance.ClosePanel("Cinematic");
    }

    //hiding gradient caller
    public void onShowCinematicText()
    {
        if (m_CV != null)
        {
            m_CV.HiddenText();
        }
    }

    //showing gradient caller
    public void onHiddenCinematicText()
    {
        onShowCinematic();
    }

    //message to trigger manager
    private void sendEndMsg()
    {
        // Both events carry the words ID and the section ID, so listeners can tell which
        // conversation ended or was cut off.
        TriggerEvent _event = new TriggerEvent(TriggerEvent.EVENT_NPC_TALK_END, m_curWordInfo.ID, m_curInfo.SectionID);
        Singleton<T_EventMgr>.Instance.dispatchEvent(_event);
    }

    private void sendInterruptMsg()
    {
        TriggerEvent _event = new TriggerEvent(TriggerEvent.EVENT_NPC_TALK_INTERRUPT, m_curWordInfo.ID, m_curInfo.SectionID);
        Singleton<T_EventMgr>.Instance.dispatchEvent(_event);
    }

    /// <summary>
    /// Unsubscribes the four handlers that showCinematicByID added.
    /// </summary>
    void onDestroy()
    {
        m_bIsInCinematicMode = false;
        //remove listener
        m_CV.gradientShowMsg -= this.onShowCinematicText;
        m_CV.gradientHideMsg -= this.onHiddenCinematicText;
        m_CV.edgeShowMsg -= this.onShowCinematic;
        m_CV.edgeHideMsg -= this.onHiddenCinematic;
    }

}
