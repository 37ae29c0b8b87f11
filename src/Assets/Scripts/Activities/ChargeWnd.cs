/// <summary>
/// Opens the charge window through MasterWnd.Create, which ignores a repeat open of the same path.
/// </summary>
public class ChargeWnd : MasterWnd
{
    public static void Create()
    {
        MasterWnd.Create("Activities/ChargeWnd");
    }
}
