/// <summary>
/// Free slots are 60 minus m_iUsedSlot, so 45 used leaves 15.
/// </summary>
public static class MasterItem
{
    const int SLOT_COUNT = 60;
    public static int m_iUsedSlot = 0;

    public static int CalcEmptySlot()
    {
        return SLOT_COUNT - m_iUsedSlot;
    }
}
