/// <summary>
/// Fast-login bind state, which PlayerInfo derives from a saved flag.
/// </summary>
public enum E_FastLoginState
{
    eUnBind,
    eBinded,
}
