/*
 * Drives the Ak sound engine from this game object: Init loads "soundbank1" and registers the
 * object, and every event is posted on it. Music and ambient each keep one playing ID, so starting
 * a new one stops the previous one with a 1000 ms fade. One-shot sounds can be muted with a flag,
 * and special sounds return IDs that callers stop themselves.
 */
using UnityEngine;

public class T_SoundMgr : Singleton<T_SoundMgr>
{
    private string m_curMusicEvent;
    private uint m_curMusicID;

    private uint m_iCurAmbientID = 0;

    private int m_iSoundFadeTime = 1000;

    private bool m_bIsEnabledSoundEvent = true;

    public void Init()
    {
        AkBankManager.LoadBank("soundbank1", false, false);
        AkSoundEngine.RegisterGameObj(this.gameObject);
    }

    public void playMusicEventByName(string soundName)
    {
        // Posting the name that is already playing is ignored, so the track does not restart.
        if (m_curMusicEvent == soundName)
            return;
        StopSoundByID(m_curMusicID);
        m_curMusicEvent = soundName;
        m_curMusicID = AkSoundEngine.PostEvent(soundName, gameObject);
    }

    public void playSoundEventByName(string soundName)
    {
        if (m_bIsEnabledSoundEvent)
            AkSoundEngine.PostEvent(soundName, gameObject);
    }

    public void playAmbientEventByName(string soundName)
    {
        StopSoundByID(m_iCurAmbientID);
        m_iCurAmbientID = AkSoundEngine.PostEvent(soundName, gameObject);
    }

    //播放额外事件
    public uint playSpecialSound(string soundName)
    {
        return AkSoundEngine.PostEvent(soundName, gameObject);
    }

    //停止额外事件
    public void stopSpecialSoundByID(uint id)
    {
        StopSoundByID(id);
    }

    //停止当前的环境音效
    public void StopCurAmbient()
    {
        StopSoundByID(m_iCurAmbientID);
    }

    private void StopSoundByID(uint id)
    {
        // ID 0 is skipped, which covers channels where nothing was started yet.
        if(id > 0)
            AkSoundEngine.StopPlayingID(id, m_iSoundFadeTime);
    }

    public void stopAll()
    {
        AkSoundEngine.StopAll();
        // Clearing the name lets the same music be posted again. The stored IDs are kept.
        m_curMusicEvent = null;
    }

    //设置音效引擎的开关
    public void setSoundEventEnable(bool bEnable)
    {
        m_bIsEnabledSoundEvent = bEnable;
    }

}
