/*
 * Shows confirm dialogs for buying stamina or extra challenge attempts and, on confirm, sends the
 * purchase request over the game network. A hidden component, made on first use and kept across
 * scene loads, is handed to MessageBox as the callback target together with the name of the
 * private method to run. Buying attempts first compares the diamond balance with the shown price
 * and, when it falls short, shows the top-up notice instead of sending.
 */
using UnityEngine;

/// <summary>
/// 副本常用弹框，确认时的回调在本组件上
/// </summary>
public class PopUpWindow : MonoBehaviour
{
    private static PopUpWindow m_Instance = null;

    /// <summary>
    /// DontDestroyOnLoad keeps the callback target alive across scene changes, so a dialog left
    /// open through a load can still reach it.
    /// </summary>
    private static GameObject Target()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("PopUpWindow");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<PopUpWindow>();
        }
        return m_Instance.gameObject;
    }

    /// <summary>
    /// 体力不足 - 询问购买体力
    /// </summary>
    public static void PopUpStaminaAskBuy(int diamond)
    {
        // OnBuyStamina is found by name on the Target() object when the player confirms.
        MessageBox.Show(MessageBox.MB.F_CONFIRM, UILabelEx.Format("体力不足，是否花费{0}钻石购买体力？", diamond), Target(), "OnBuyStamina");
    }

    /// <summary>
    /// 挑战次数已用完 - 询问花费钻石（WndEnemyInfo.m_DiamondNum）购买次数
    /// </summary>
    public static void PopUpDiamonFee()
    {
        MessageBox.Show(MessageBox.MB.F_CONFIRM, UILabelEx.Format("是否花费{0}钻石购买挑战次数？", WndEnemyInfo.m_DiamondNum), Target(), "OnBuyFighting");
    }

    /// <summary>
    /// 钻石不足 - 提示充值
    /// </summary>
    public static void PopUpDiamondAskBuy()
    {
        MessageBox.Show(MessageBox.MB.F_OK, UILabelEx.Get("钻石不足，请前往充值"));
    }

    private void OnBuyStamina()
    {
        CMD_G_BuyStatmina buy = new CMD_G_BuyStatmina();
        buy.dwUserID = PlayerInfo.m_dwGameID;
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(buy), CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_BUY_STATMINA);
    }

    private void OnBuyFighting()
    {
        if (TownMain.GetMasterInfo().iDiamond < WndEnemyInfo.m_DiamondNum)
        {
            PopUpDiamondAskBuy();
            return;
        }
        CMD_G_BuyFightingNum buy = new CMD_G_BuyFightingNum();
        buy.dwUserID = PlayerInfo.m_dwGameID;
        // World and scene go out one above the stored selection, so a stored scene 0 is sent as 1.
        buy.iWorldID = DuplicateWorldMap.entryWorldSceneID + 1;
        buy.iSceneID = DuplicateScenario.sceneSelectID + 1;
        buy.iDifficulty = DuplicateScenario.iDifficultyCur;
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(buy), CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_BUY_FIGHTING_NUM);
    }
}
