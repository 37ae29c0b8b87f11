public static class MasterItem
{
    public static int m_iSlotCount = 60;
    public static int m_iUsedSlot = 0;

    public static int CalcEmptySlot()
    {
        return m_iSlotCount - m_iUsedSlot;
    }
}
