/*
 * Packed 36 bytes: an inline CMD_G_NormalReward, then dwF_ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_HelpReward
{
    public CMD_G_NormalReward normalReward;
    public uint dwF_ID;
}
