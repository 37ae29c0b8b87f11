/// <summary>
/// Account and password check results, declared in the same order as PlayerInfo's five tip strings.
/// </summary>
public enum E_AccountPasswordError
{
    eOK,
    eErrorAccountLeast,
    eErrorSymbol,
    eErrorPasswordLeast,
    eErrorPassword2AndPassword1Discrepancy,
}
