/// <summary>
/// SDK hooks: IsValid always returns false and both other methods do nothing.
/// </summary>
public class SdkControl
{
    public static SdkControl singleton = null;

    public static bool IsValid()
    {
        return false;
    }

    public static void Login()
    {
    }

    public void SendReLoginInfo()
    {
    }
}
