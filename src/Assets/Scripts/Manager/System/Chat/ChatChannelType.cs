/// <summary>
/// Chat channels; MasterChat maps each channel button's array index onto these values.
/// </summary>
public enum ChatChannelType
{
    ALL,
    PRIVATE,
    WORLD,
    SYSTEM,
    TEAM,
}
