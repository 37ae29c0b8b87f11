/// <summary>
/// Opens the code-entry window through MasterWnd.Create, doing nothing if it is already showing.
/// </summary>
public class CDKeyPanel : MasterWnd
{
    public static void Create()
    {
        MasterWnd.Create("Activities/CDKeyPanel");
    }
}
