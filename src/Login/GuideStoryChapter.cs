public static class GuideStoryChapter
{
    public static int m_iChapter = -1;

    public static void Init()
    {
        m_iChapter = 0;
    }
}
