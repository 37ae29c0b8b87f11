/// <summary>
/// Wraps a clan id that is fixed at construction. MyData holds a shared instance.
/// </summary>
public class ClanData : ClientData
{
    public static ClanData MyData;

    uint m_dwClanID;

    public ClanData(uint dwClanID)
    {
        m_dwClanID = dwClanID;
    }

    public uint ClanID
    {
        get { return m_dwClanID; }
    }
}
