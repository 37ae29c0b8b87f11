/*
 * Packed 20-byte static event definition. iType groups events, and iRewardID selects its
 * G_ActiveEventReward.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_ActiveEventData
{
    public int iID;
    public int iType;
    public int iProperty1;
    public float fProperty2;
    public int iRewardID;
}
