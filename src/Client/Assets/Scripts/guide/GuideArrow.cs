// the guide's arrow: no guide step waits on the title window
public static class GuideArrow
{
    public static void Continue()
    {
    }
}
