/*
 * Renders one team member row and drives a pop-up menu that all rows share. Init fills the labels
 * from the member record and the team's base record. It derives the post and the deployed state
 * from the team's elite list, then colours every child label by a status flag. OnClick opens,
 * hides or re-targets the single UIFloatMenu instance, which then calls OnSelectionChange for the
 * clicked row. The leader-only items lead to confirm boxes that carry a prepared transfer or expel
 * command, and OnDrag and OnSelect close the menu when the pointer moves on or clicks elsewhere.
 */
using UnityEngine;
using System;

public class ClanMemberDEntry : ClientEntry<CMD_G_FightTeamMember>
{
    public static Vector2 Size = new Vector2(500, 50);
    public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberDEntry";
    public UILabel lbName;
    public UILabel lbPost;
    public UILabel lbLevel;
    public UILabel lbClass;
    public UILabel lbPower;
    public UILabel lbDanote;
    public UILabel lbStay;
    public UILabel lbStatus;

    private static GameObject mDragging;
    public static GameObject goDragging { get { return mDragging; } protected set { mDragging = value; } }
    /// <summary>
    /// Both overrides point the base class at this class's statics, so dragging and pressed state
    /// is shared by every row of this class rather than held per row.
    /// </summary>
    public override GameObject GetDragging { get { return goDragging; } protected set { goDragging = value; } }
    private static Unit mPressed;
    public static Unit goPressed { get { return mPressed; } protected set { mPressed = value; } }
    public override Unit GetPressed { get { return goPressed; } protected set { goPressed = value; } }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrag(Vector2 delta)
    {
        // Any drag over the row closes the shared menu if it is open.
        if (UIFloatMenu.Instance && UIFloatMenu.Instance.IsOpen)
            UIFloatMenu.Instance.Hide();
    }

    protected override void OnSelect(bool selected)
    {
        // On losing selection the menu is hidden only when the last hit collider exists and lies
        // outside the menu. That way clicking a menu item does not close it before the item is
        // handled, and a click that hit no collider leaves it open.
        if (!selected)
        {
            Collider col = UICamera.lastHit.collider;
            if (col &&
                !NGUITools.FindInParents<UIFloatMenu>(col.gameObject) &&
                UIFloatMenu.Instance && UIFloatMenu.Instance.IsOpen)
                UIFloatMenu.Instance.Hide();
        }
    }

    void OnClick()
    {
        // Three cases: with no menu yet, its atlas is loaded and the menu built. If the menu is
        // open on this same row, a second click hides it. Otherwise it is shown again.
        if (!UIFloatMenu.Instance)
        {
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                    // The item set is chosen only here, when the menu is first built. A leader
                    // also gets the transfer and expel items, and later clicks reuse whatever
                    // items the menu was created with.
                    if((MasterWnd.Wnd as ClanWndView).IsClanLeader)
                        UIFloatMenu.Instance.Create(lbName.font, 25, new string[] { "查看", "加为好友", "转让首领", "逐出战队" });
                    else
                        UIFloatMenu.Instance.Create(lbName.font, 25, new string[] { "查看", "加为好友" });
                });
        }
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject)
            UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();

        // The one menu is shared, so its callback and target are rebound to this row on every
        // click. OnSelectionChange then reads this row's data.
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;

        CMD_G_FightTeamMember data = getData();
        if ((MasterWnd.Wnd as ClanWndView).IsClanLeader)
        {
            // Transfer and expel are disabled on one's own row. Adding a friend is disabled on
            // one's own row and for an existing friend.
            UIFloatMenu.Instance.EnableItem("转让首领", (data.dwUserID != PlayerInfo.m_dwGameID));
            UIFloatMenu.Instance.EnableItem("逐出战队", (data.dwUserID != PlayerInfo.m_dwGameID));
        }
        UIFloatMenu.Instance.EnableItem("加为好友", (data.dwUserID != PlayerInfo.m_dwGameID) && !SocialData.IsFriend(data.dwUserID));
        Toggle(UIFloatMenu.Instance.IsOpen);
    }

    private void OnSelectionChange(string item)
    {
        CMD_G_FightTeamMember data = getData();
        Debug.Log("Selected: " + item + " on " + data.cNickName);
        // Items are matched against UILabelEx.Get of each key, so the comparison uses the text
        // returned for the key, not the raw key.
        if (UILabelEx.Get("查看") == item)
            WndMasterInfo.SendMessage(data.dwUserID);
        else if (UILabelEx.Get("加为好友") == item)
            SocialData.SendAddFriend(data.dwUserID, data.cNickName);
        else if (UILabelEx.Get("转让首领") == item)
        {
            // Own-row guard, so no command naming oneself as target is built.
            if (data.dwUserID == PlayerInfo.m_dwGameID)
                return;
            // The command names the sender in dwUserID, the row's team in dwFTID and the target
            // member in dwPlayerID. It is not sent at once: it goes to the confirm box together
            // with the MasterMessage object and the handler name.
            CMD_G_FightTeamMember_Transfer transfer = new CMD_G_FightTeamMember_Transfer
                {
                    dwUserID = PlayerInfo.m_dwGameID,
                    dwFTID = data.dwFTID,
                    dwPlayerID = data.dwUserID
                };
            MessageBox.Show(MessageBox.MB.CONFIRM, UILabelEx.Get("转让首领&是否将首领转让给") + data.cNickName + "？", MasterMessage.Instance.gameObject, "SendTransferClan", transfer, null, null);
        }
        else if (UILabelEx.Get("逐出战队") == item)
        {
            if (data.dwUserID == PlayerInfo.m_dwGameID)
                return;
            CMD_G_FightTeamMember_Fire fire = new CMD_G_FightTeamMember_Fire
                {
                    dwUserID = PlayerInfo.m_dwGameID,
                    dwFTID = data.dwFTID,
                    dwPlayerID = data.dwUserID
                };
            // Same pattern as the transfer, with the nickname placed into the question through
            // UILabelEx.Format.
            MessageBox.Show(MessageBox.MB.CONFIRM, UILabelEx.Format("逐出战队&是否将{0}逐出战队？", data.cNickName), MasterMessage.Instance.gameObject, "SendFireClanMember", fire, null, null);
        }
    }

    public void Init(ClientData client, CMD_G_FightTeamMember data)
    {
        // Base initialisation, keyed by the member's user ID.
        Init(client, 6, data.dwUserID);

        CMD_G_FightTeamBase baseData = client.GetData<CMD_G_FightTeamBase>((int)DATA_FIGHTTEAM.FIGHTTEAM_BASE);
        G_ClassStatus sc = new G_ClassStatus();
        ScriptInfo.GetClassStatus(data.iOccupation, ref sc);
        lbName.text = Converter.RealTrim(ref data.cNickName);
        lbLevel.text = data.iGrade.ToString();
        lbClass.text = Converter.Bytes2String(sc.strName);
        lbPower.text = data.iFightingPower.ToString();
        lbDanote.text = GlobalMethod.FormatValue(data.iContributeGross);
        // lbStay follows status flag 0. lbPost and lbStatus start at the plain and idle texts and
        // are overwritten only if the member is found in dwElite.
        lbStay.text = ClientData.GetStatus(0, data.iStatus) ? "守" : "闲";
        lbPost.text = "普通";
        lbStatus.text = "空闲";
        // A member in the elite list is shown as deployed. The leader post is given only when the
        // boss ID is itself among the elites, so a boss missing from dwElite stays plain. Example:
        // dwElite {7, 9} with dwBossUID 9 gives member 9 the texts 出战 and 队长.
        foreach (uint elite in baseData.dwElite)
            if (elite == data.dwUserID)
            {
                lbStatus.text = "出战";
                if (elite == baseData.dwBossUID)
                    lbPost.text = "队长";
                else
                    lbPost.text = "精英";
                break;
            }
        // Status flag 1 picks one colour for every UILabel under the row, the labels filled above
        // included: the HexToColor value when set, grey otherwise.
        Color c = ClientData.GetStatus(1, data.iStatus) ? NGUIMath.HexToColor(0x692A00FF) : Color.grey;
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (UILabel lb in labels)
            lb.color = c;
    }
}
