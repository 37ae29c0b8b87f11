/*
 * Renders one recruiting team card and handles joining it. Init shows the team name, a flag
 * letter, member count, rank and recruit text, and disables the join button when the record's
 * iIcon is non-zero. Start greys the button when the player already has a team. OnButtonJoin
 * checks team membership and a level threshold before sending the join request. OnClick shows a
 * tip built from the same record, and CompareTo orders cards by iNew.
 */
using UnityEngine;

public class ClanRecruitEntry : ClientEntry<CMD_G_FightTeamRecruit>
{
    public static Vector2 Size = new Vector2(170, 380);
    public const string PATH = "DynamicPrefabs/UIUnit/ClanRecruitEntry";
    public UILabel lbFlag;
    public UILabel lbName;
    public UILabel lbMember;
    public UILabel lbRank;
    public UILabel lbRecruitInfo;
    public UIImageButton btnJoin;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnJoin.gameObject, gameObject, "OnButtonJoin", UIButtonMessage.Trigger.OnClick, true);
        // Only the skin is greyed here and the collider stays enabled, so OnButtonJoin still runs
        // and shows the already-in-a-team toast.
        if (ClanData.MyData != null)
            GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
    }

    void Update()
    {

    }

    private void OnButtonJoin()
    {
        if (ClanData.MyData == null)
        {
            G_ValueRange vr = new G_ValueRange();
            ScriptInfo.GetValueRange(909, ref vr); // 加入战队等级限制
            // The threshold is fMaxVal truncated to int, and joining is blocked only when it
            // exceeds the master's grade. Equal values pass: 20.0 against grade 20 proceeds.
            int level = (int)vr.fMaxVal;
            CMD_G_MasterData master = TownMain.GetMasterInfo();
            if (level > master.iGrade)
            {
                Toast.Show(UILabelEx.Format("需要领主等级达到{0}", (int)vr.fMaxVal), null, "DynamicPrefabs/UIToast/Toast");
                return;
            }
            
            CMD_G_FightTeamRecruit data = getData();
            // The join command carries this card's team ID and name together with the local
            // player's ID.
            CMD_G_FightTeam_ARG arg = new CMD_G_FightTeam_ARG()
                {
                    dwUserID = PlayerInfo.m_dwGameID,
                    dwFTID = data.dwFTID,
                    cFightTeamName = data.cFightTeamName
                };
            MasterMessage.Send("SendJoinClan", arg);
        }
        else
            Toast.Show("你已经在一个战队中了", null, "DynamicPrefabs/UIToast/Toast");
    }

    private void OnClick()
    {
        BaseTip.Hide(null);
        CMD_G_FightTeamInfo data = new CMD_G_FightTeamInfo();
        CMD_G_FightTeamRecruit recruit = getData();
        // The tip takes a CMD_G_FightTeamInfo, so the recruit struct is serialised and its first
        // SizeOf(CMD_G_FightTeamInfo) bytes are read back as that type. This relies on the info
        // layout matching the start of the recruit layout, and Array.Copy throws if the info
        // struct is the larger one.
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeamRecruit>(recruit);
        byte[] infoBytes = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(CMD_G_FightTeamInfo))];
        System.Array.Copy(bytes, infoBytes, infoBytes.Length);
        data = Converter.Bytes2Struct<CMD_G_FightTeamInfo>(infoBytes);
        ClanTip.Show(Unit.goTemp, ref data, true);
    }

    public override int CompareTo(object obj)
    {
        ClanRecruitEntry entry = obj as ClanRecruitEntry;
        // Ascending by iNew, so a card with iNew 1 sorts after one with 0. A null or
        // non-ClanRecruitEntry argument throws ArgumentException.
        if (entry)
            return getData().iNew - entry.getData().iNew;
        else throw new System.ArgumentException("obj is NOT a ClanRecruitEntry");
    }

    public void Init(ClientData client, CMD_G_FightTeamRecruit data)
    {
        // Base initialisation under 4, keyed by the team ID.
        Init(client, 4, data.dwFTID);
        lbName.text = Converter.RealTrim(ref data.cFightTeamName);
        lbFlag.text = GlobalMethod.GetFirstChar(lbName.text);
        // The capacity in the text is fixed at 6, e.g. iCount 4 ends the text with 4/6.
        lbMember.text = UILabelEx.Get("人数：") + data.iCount + "/" + 6;
        lbRank.text = UILabelEx.Get("排名：") + data.iTop;
        Debug.Log(data.iNew);
        // An iNew of exactly 1 replaces the recruit text with a fixed welcome text; any other
        // value shows the trimmed cRecruit.
        lbRecruitInfo.text = data.iNew == 1 ? UILabelEx.Get("欢迎来到部落！") : Converter.RealTrim(ref data.cRecruit);
        // 已经申请过了
        if (data.iIcon != 0)
        {
            // Only the disabled state is set here; a zero iIcon leaves the button as Start left
            // it.
            btnJoin.GetComponent<BoxCollider>().enabled = false;
            GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
            btnJoin.GetComponentInChildren<UILabel>().text = UILabelEx.Get("已申请");
        }
    }
}
