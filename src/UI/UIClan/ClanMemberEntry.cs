/*
 * Renders a team member row with a computed percentage and a last-seen text, and offers only the
 * view and add-friend actions through the shared UIFloatMenu. Init combines the member record with
 * the team base record and two script value ranges to get the percentage, then colours every child
 * label by status flag 1. OnClick creates, hides or re-targets the single menu and binds
 * OnSelectionChange to this row. OnDrag and OnSelect close the menu when the pointer leaves it.
 */
using UnityEngine;

public class ClanMemberEntry : ClientEntry<CMD_G_FightTeamMember>
{
    public static Vector2 Size = new Vector2(500, 50);
    public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberEntry";
    public UILabel lbName;
    public UILabel lbStatus;
    public UILabel lbLevel;
    public UILabel lbPower;
    public UILabel lbDanote;
    public UILabel lbStay;
    public UILabel lbIncome;

    private static GameObject mDragging;
    public static GameObject goDragging { get { return mDragging; } protected set { mDragging = value; } }
    /// <summary>
    /// Dragging and pressed state live in class-wide statics, reached by the base class through
    /// these overrides.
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
        if (UIFloatMenu.Instance && UIFloatMenu.Instance.IsOpen)
            UIFloatMenu.Instance.Hide();
    }

    protected override void OnSelect(bool selected)
    {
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
        // Items are fixed when the menu is first built here. A menu built earlier by another kind
        // of row keeps its own items.
        if (!UIFloatMenu.Instance)
        {
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                    UIFloatMenu.Instance.Create(lbName.font, 25, new string[] { "查看", "加为好友" });
                });
        }
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject)
            UIFloatMenu.Instance.Hide();
        else UIFloatMenu.Instance.Show();

        // Callback and target are rebound on every click so the shared menu acts on this row.
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;

        CMD_G_FightTeamMember data = getData();
        // Adding a friend is disabled on one's own row and for an existing friend.
        UIFloatMenu.Instance.EnableItem("加为好友", (data.dwUserID != PlayerInfo.m_dwGameID) && !SocialData.IsFriend(data.dwUserID));
        Toggle(UIFloatMenu.Instance.IsOpen);
    }

    private void OnSelectionChange(string item)
    {
        CMD_G_FightTeamMember data = getData();
        Debug.Log("Selected: " + item + " on " + data.cNickName);
        if (UILabelEx.Get("查看") == item)
            WndMasterInfo.SendMessage(data.dwUserID);
        else if (UILabelEx.Get("加为好友") == item)
            SocialData.SendAddFriend(data.dwUserID, data.cNickName);
    }

    public void Init(ClientData client, CMD_G_FightTeamMember data)
    {
        Init(client, 6, data.dwUserID);

        CMD_G_FightTeamBase baseData = client.GetData<CMD_G_FightTeamBase>((int)DATA_FIGHTTEAM.FIGHTTEAM_BASE);
        // Name and stay texts pass through UILabelEx.Get after the nickname is trimmed.
        lbName.text = UILabelEx.Get(Converter.RealTrim(ref data.cNickName));
        lbStay.text = UILabelEx.Get(ClientData.GetStatus(0, data.iStatus) ? "守" : "闲");
        lbLevel.text = data.iGrade.ToString();
        lbPower.text = data.iFightingPower.ToString();
        lbDanote.text = GlobalMethod.FormatValue(data.iContributeGross);
        // The factor starts at 1.0. The boss adds fMaxVal of value range 3006, an elite member
        // adds fMaxVal of range 3005, and anyone else keeps 1.0. Example: a boss with fMaxVal 0.5
        // gives 1.5, shown as 150%.
        float inc = 1.0f;
        if (baseData.dwBossUID == data.dwUserID)
        {
            G_ValueRange max = new G_ValueRange();
            ScriptInfo.GetValueRange(3006, ref max);
            inc += max.fMaxVal;
        }
        else
        {
            G_ValueRange min = new G_ValueRange();
            ScriptInfo.GetValueRange(3005, ref min);
            // The boss branch skips this loop, so a boss gets only the boss bonus even when also
            // listed in dwElite.
            foreach (uint elite in baseData.dwElite)
                if (elite == data.dwUserID)
                {
                    inc += min.fMaxVal;
                    break;
                }
        }
        // Scaled to a whole percentage, e.g. 1.2 becomes 120%.
        lbIncome.text = (inc * 100).ToString("0") + "%";
        // Status flag 1 shows the online text, otherwise the time since iLastExitTime. The same
        // flag picks the label colour below.
        if(ClientData.GetStatus(1,data.iStatus))
            lbStatus.text = UILabelEx.Get("在线");
        else
            lbStatus.text = GlobalMethod.TimeFromNow(data.iLastExitTime);
        Color c = ClientData.GetStatus(1, data.iStatus) ? NGUIMath.HexToColor(0x692A00FF) : Color.grey;
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (UILabel lb in labels)
            lb.color = c;
    }
}
