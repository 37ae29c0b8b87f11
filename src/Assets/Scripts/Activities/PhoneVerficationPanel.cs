/// <summary>
/// Opens the phone-verification window through MasterWnd.Create, skipping a repeat open.
/// </summary>
public class PhoneVerficationPanel : MasterWnd
{
    public static void Create()
    {
        MasterWnd.Create("Activities/PhoneVerficationPanel");
    }
}
