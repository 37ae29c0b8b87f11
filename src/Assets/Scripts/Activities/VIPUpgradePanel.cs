/// <summary>
/// Opens the VIP upgrade window through MasterWnd.Create, ignoring a repeat open.
/// </summary>
public class VIPUpgradePanel : MasterWnd
{
    public static void Create()
    {
        MasterWnd.Create("Activities/VIPUpgradePanel");
    }
}
