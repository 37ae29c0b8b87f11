public class BuyGiftBagPanel : MasterWnd
{
    public int m_iActivityType;

    public static void Create(int iActivityType)
    {
        MasterWnd.Create("Activities/BuyGiftBagPanel");
        MasterWnd.GetInstance<BuyGiftBagPanel>().m_iActivityType = iActivityType;
    }
}
