/// <summary>
/// Tower PVE and PVP messages both go unchanged to BattleMain.SetFightData.
/// </summary>
public class BattleMultiplayer
{
    public static void SetTowerPVE(CMD_Net_Mes nm)
    {
        BattleMain.SetFightData(nm);
    }

    public static void SetTowerPVP(CMD_Net_Mes nm)
    {
        BattleMain.SetFightData(nm);
    }
}
