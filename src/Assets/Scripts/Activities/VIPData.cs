/// <summary>
/// Level 0 means not VIP, and any level from 12 upward counts as the maximum.
/// </summary>
public static class VIPData
{
    public const int VIP_MAX_LEVEL = 12;
    public static int iVIPLevel = 0;

    public static bool IsVIP()
    {
        return iVIPLevel > 0;
    }

    public static bool IsVIPFull()
    {
        return iVIPLevel >= VIP_MAX_LEVEL;
    }
}
