/*
 * Packed 60-byte pet row: id, a raw 32-byte name, iTID, passive skill, and four float coefficients
 * for hp, attack, defense and iSep.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_PetAddition
{
    public int iID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    public int iTID;
    public int iPassiveSkill;
    public float fHPCoefficient;
    public float fAckCoefficient;
    public float fDefCoefficient;
    public float fSepCoefficient;
}
