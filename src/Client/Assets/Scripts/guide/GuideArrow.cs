public static class GuideArrow
{
    public static bool bWaiting = false;

    public static void Continue()
    {
        bWaiting = false;
    }
}
