/// <summary>
/// Version constants; APK_VER evaluates to 65541, that is 1 shifted left by 16 bits, OR 5.
/// </summary>
public static class VersionDefine
{
    public const int APK_VER = (1 << 16) | 5;
    public const string LANGUAGE_VER = "chinese";
    public static LordsProfession m_defaultPro = LordsProfession.FirePriest;
}
