/// <summary>
/// Returns a color tag by item quality, clamped: quality -1 takes the first tag, 9 the last.
/// </summary>
public static class Item
{
    static readonly string[] m_strQualityColor = { "[FFFFFF]", "[00FF00]", "[0080FF]", "[B404AE]", "[FF9601]" };

    public static string ColorValue(ref G_ItemBase gib)
    {
        return m_strQualityColor[System.Math.Clamp(gib.iQuality, 0, m_strQualityColor.Length - 1)];
    }
}
