// the engine's audio device plays nothing here: AudioMain keeps what it was asked to play
public static class AudioMain
{
    public const string AUDIO_NAME_LOGINSUC = "loginsuc";
    public const string AUDIO_NAME_MASTER_UP = "master_up";

    public enum STYLE
    {
        New,
    }

    public static bool m_bSound;
    public static bool m_bMusic;
    public static string m_strSound;
    public static string m_strMusic;

    public static void InitSetting()
    {
        m_bSound = true;
        m_bMusic = true;
    }

    public static void PlaySoundAudio(string strName, STYLE style)
    {
        if (m_bSound)
            m_strSound = strName;
    }

    public static void PlayMusicAudio(string strName)
    {
        if (m_bMusic)
            m_strMusic = strName;
    }
}
