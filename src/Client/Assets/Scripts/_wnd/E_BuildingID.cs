/// <summary>
/// Building kinds numbered from 1; each later member counts up by one.
/// </summary>
public enum E_BuildingID
{
    主城 = 1,
    兵营,
    农田,
    铁匠铺,
    仓库,
    市场,
    神殿,
    学院,
}
