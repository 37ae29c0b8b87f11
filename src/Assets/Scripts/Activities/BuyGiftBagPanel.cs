/// <summary>
/// Opens the gift-bag window by path; MasterWnd.Create skips it when that window is already open.
/// </summary>
public class BuyGiftBagPanel : MasterWnd
{
    public static void Create(int iActivityType)
    {
        MasterWnd.Create("Activities/BuyGiftBagPanel");
    }
}
