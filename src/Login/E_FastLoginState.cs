public enum E_FastLoginState
{
    eNone,
    eUnBind,
    eBinded,
}
