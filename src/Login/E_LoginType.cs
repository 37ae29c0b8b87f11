/// <summary>
/// Login path taken; only NomalLogin saves the account after a successful login.
/// </summary>
public enum E_LoginType
{
    FastLogin,
    NomalLogin,
    BindAccountLogin,
}
