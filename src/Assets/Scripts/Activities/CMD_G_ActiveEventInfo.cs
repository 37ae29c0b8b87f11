/*
 * Packed 24-byte event status from the server. ActivitiesData turns iCompleteLeftTime into a
 * deadline and reads iBeginTime and iEndTime as Unix seconds.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ActiveEventInfo
{
    public int iID;
    public int iState;
    public int iLeftTimes;
    public int iCompleteLeftTime;
    public int iBeginTime;
    public int iEndTime;
}
