/// <summary>
/// Static class holding a parameterless Init whose body is empty.
/// </summary>
public static class GuideStoryChapter
{
    public static void Init()
    {
    }
}
