/// <summary>
/// Chat reminder flag; SetRemind raises it only when no MasterChat window exists.
/// </summary>
public static class ButtonChat
{
    public static bool m_bRemind = false;

    public static void SetRemind()
    {
        m_bRemind = !MasterChat.IsExit;
    }
}
