/// <summary>
/// Opens the cross-server clan PvP window through MasterWnd.Create, skipping it if already open.
/// </summary>
public class WndServerClanPvPActivity : MasterWnd
{
    public static void Create()
    {
        MasterWnd.Create("Activities/WndServerClanPvPActivity");
    }
}
