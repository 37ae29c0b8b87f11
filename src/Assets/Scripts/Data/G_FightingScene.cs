/*
 * Packed 48-byte scene row: world, scene, difficulty and opening grade, followed by a raw 32-byte
 * name.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct G_FightingScene
{
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
    public int iOpenGrade;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cSceneName;
}
