/*
 * Extended clan record: the shared leading fields are followed by iNew, a 128-char recruit text
 * buffer and an icon int.
 */
using System.Runtime.InteropServices;

// starts with CMD_G_FightTeamInfo's fields (ClanRecruitEntry copies its leading bytes)
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_FightTeamRecruit
{
    public uint dwFTID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cFightTeamName;
    public int iCount;
    public int iTop;
    /// <summary>
    /// Fields from here on lie past the shared prefix, so only appending after iTop keeps that
    /// prefix byte-identical.
    /// </summary>
    public int iNew;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string cRecruit;
    public int iIcon;
}
