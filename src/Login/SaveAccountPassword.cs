/// <summary>
/// One saved account with its password hash, empty when the password is not remembered.
/// </summary>
public struct SaveAccountPassword
{
    public string cUserAccount;
    public string cUserPassWord;
}
