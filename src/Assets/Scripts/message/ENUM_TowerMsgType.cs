/// <summary>
/// Tower message types; TOWER, value 1, is the key used in TowerDefineEx.m_towerMsg.
/// </summary>
public enum ENUM_TowerMsgType
{
    ETMESSAGE_INVALID,
    TOWER
}
