public class OnlineGiftBagTip : MasterWnd
{
    public ActivitiesData m_data;

    public static void Show(ActivitiesData data)
    {
        MasterWnd.Create("Activities/OnlineGiftBagTip");
        MasterWnd.GetInstance<OnlineGiftBagTip>().m_data = data;
    }
}
