/// <summary>
/// Tracks login as a static flag. Being in the main scene needs both that flag and town status.
/// </summary>
public class CityMain
{
    static bool m_bLogined;

    public static bool HasLogined()
    {
        return m_bLogined;
    }

    public static void SetLogined(bool bLogined)
    {
        m_bLogined = bLogined;
    }

    public static bool InMainScence()
    {
        return m_bLogined && MasterData.Status == MasterData.MasterStatus.STAT_TOWN;
    }
}
