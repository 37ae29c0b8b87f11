/// <summary>
/// User menu identifiers; ME_USER_EXCHANGE is the single value, zero.
/// </summary>
public enum USER_MENU_ID
{
    ME_USER_EXCHANGE,
}
