/// <summary>
/// Lord professions numbered 1 to 4; VersionDefine defaults to FirePriest.
/// </summary>
public enum LordsProfession
{
    Barbarians = 1,
    FirePriest = 2,
    Hunter = 3,
    Assassin = 4,
}
