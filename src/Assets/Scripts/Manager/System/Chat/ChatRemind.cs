using System.Collections.Generic;

/// <summary>
/// Records, per button number, whether its remind icon is on; a later update overwrites an earlier
/// one.
/// </summary>
public static class ChatRemind
{
    public enum RemindButton
    {
        CHAT,
        TEAM,
    }

    public static Dictionary<int, bool> mRemindTypeMap = new Dictionary<int, bool>();

    public static void UpdateRemindIcon(int iButton, bool bOn)
    {
        mRemindTypeMap[iButton] = bOn;
    }
}
