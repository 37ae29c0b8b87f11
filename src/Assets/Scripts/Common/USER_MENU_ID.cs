public enum USER_MENU_ID
{
    ME_NONE,
    ME_USER_EXCHANGE,
}
