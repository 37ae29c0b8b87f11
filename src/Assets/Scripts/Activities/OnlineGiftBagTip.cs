/// <summary>
/// Opens the online gift-bag tip window through MasterWnd.Create by its path.
/// </summary>
public class OnlineGiftBagTip : MasterWnd
{
    public static void Show(ActivitiesData data)
    {
        MasterWnd.Create("Activities/OnlineGiftBagTip");
    }
}
