using System.Collections.Generic;

public class MainUI
{
    public enum FUNC
    {
        SignIn,
    }

    private static HashSet<FUNC> m_openFunc = new HashSet<FUNC>();

    public static bool GetFunc(FUNC func)
    {
        return m_openFunc.Contains(func);
    }

    public static void SetFunc(FUNC func, bool bOpen)
    {
        if (bOpen)
            m_openFunc.Add(func);
        else
            m_openFunc.Remove(func);
    }
}
