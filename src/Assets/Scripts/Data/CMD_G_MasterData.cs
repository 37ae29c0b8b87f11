/*
 * Packed 85-byte record of the player's own master data: id, 32-byte ANSI nickname, twelve ints
 * and one byte. TownMain keeps a copy and reads or writes four of its fields by data type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct CMD_G_MasterData
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;
    public int iOccupation;
    public int iGrade;
    public int iGradeXp;
    public int iExperience;
    public int iGold;
    public int iFood;
    public int iDiamond;
    public int iStamina;
    public int iPotential;
    public int iSkillSoul;
    public int iSkillPoint;
    public int iTowerHelpTime;
    public byte bTalk;
}
