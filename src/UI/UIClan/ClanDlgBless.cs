/*
 * Dialog for upgrading one clan bless. Show loads the prefab under a parent, and once it loads,
 * Init stores the ID and fills the name and current-to-next level labels. Start wires the two
 * buttons; OK sends a bless request for the player's clan, and both buttons destroy the dialog.
 */
using UnityEngine;

public class ClanDlgBless : MonoBehaviour
{
    public const string PATH = "DynamicPrefabs/UIClan/ClanDlgBless";
    public UILabel lbName;
    public UILabel lbLevel;
    public UIImageButton btnOk;
    public UIImageButton btnClose;
    private int m_iBlessID;

    public static void Show(GameObject parent, int blessId)
    {
        AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
            {
                go.GetComponent<ClanDlgBless>().Init(blessId);
            });
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnOk.gameObject, gameObject, "OnButtonOk", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnButtonClose", UIButtonMessage.Trigger.OnClick, true);
    }

    private void Init(int blessId)
    {
        m_iBlessID = blessId;
        G_FightTeamBless bless = new G_FightTeamBless();
        FightTeamStructs.G_GetFightTeamBless(blessId, ref bless);
        // The current grade comes from player data keyed by the bless ID; grade 3, for example,
        // renders as LV3 → LV4.
        int grade = PlayerData.MyData.GetData<NumberScience>(24, blessId).iScienceGrade;
        lbName.text = Converter.RealTrim(bless.cName);
        lbLevel.text = UILabelEx.Format("LV{0} → LV{1}", grade, grade + 1);
    }

    private void OnButtonOk()
    {
        CMD_G_FightTeamBless arg = new CMD_G_FightTeamBless
            {
                dwUserID = PlayerInfo.m_dwGameID,
                dwFTID = ClanData.MyData.ClanID,
                iBlessID = m_iBlessID
            };
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(arg), CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BLESS);
        // The dialog is destroyed right after sending, without waiting for any reply.
        Destroy(gameObject);
    }

    private void OnButtonClose()
    {
        Destroy(gameObject);
    }
}
