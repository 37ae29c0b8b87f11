/// <summary>
/// Channels a typed message goes to; MasterChat picks one from the channel button.
/// </summary>
public enum ChatShortCutType
{
    PRIVATE,
    WORLD,
    TEAM,
}
