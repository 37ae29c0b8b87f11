/*
 * Packed record of four ints, world, scene, difficulty and stars: 16 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct SceneInfo
{
    public int iWorldID;
    public int iSceneID;
    public int iDifficulty;
    public int iSceneStar;
}
