/*
 * Error code as ENUM_ElementFoorOccupyFail, then an inline CMD_G_NormalReward, then iFoor.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_ElementFloorOccupyFail
{
    public ENUM_ElementFoorOccupyFail iErrorCode;
    public CMD_G_NormalReward costRes;
    public int iFoor;
}
