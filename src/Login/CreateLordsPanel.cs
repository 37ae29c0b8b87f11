/*
 * Runs the lord-creation window, with three profession buttons, a name field, a random-name button
 * and a create button that sends the request to the validate server. Professions are 1-based ids
 * used as keys of the static tables, and button index i stands for id i + 1. Start picks a random
 * profession and name, and clicks move the selected icon and light between buttons. If the
 * connection is not up when create is clicked, m_bClickCreate records the click. SendLordInfo
 * keeps the chosen name and profession in static fields, which ResetData restores.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CreateLordsPanel : MasterWnd {
    const string WIN_PATH = "Login/CreateLordsPanel";
    const int MAX_NAME_SIZE = 10;
    const int MAX_NAME_SIZE_FOREIGN = 12;

    // 创建领主
    public GameObject[] m_btLords = new GameObject[3];
    public UILabel m_labelLordsIntro;
    public UIInput m_inputLordsName;
    public UISprite m_spLordsName;
    public GameObject m_btRandName;
    public GameObject m_btCreateLords;
    public GameObject m_btBack;

    /// <summary>
    /// Current profession id, 0 before the first selection; SelectOneProfession treats 0 as having
    /// nothing to deselect.
    /// </summary>
    private int m_eLordProfession;
    private GameObject m_objSelectProfession;
    private UISprite[] m_spLordsIcon = new UISprite[3];
    private GameObject[] m_obLight = new GameObject[3];

    private GameObject m_selectedLord;
    private string m_errorString;

    public static Dictionary<int, string> m_strLordName = new Dictionary<int, string>() {
		{ 1, "txt_zhanshi" },
		{ 2, "txt_fashi" },
		{ 3, "txt_lieshou" },
		{ 4, "txt_sheshou" }
	};

    /// <summary>
    /// Icon base names; "1" is appended for the selected sprite and "2" for the unselected one.
    /// </summary>
    public static Dictionary<int, string> m_strLordIcon = new Dictionary<int, string>() {
		{ 1, "win_zhanshi" },
		{ 2, "win_fashi" },
		{ 3, "win_qiangnu" },
		{ 4, string.Empty}
	};

    public static Dictionary<int, string> m_strLordIntroduction = new Dictionary<int, string>() {
        { 1, "部落最勇猛的战士，对单体目标拥有无与伦比的杀伤力，并拥有强大的控场能力，自身生存能力出众." },
        { 2, "精通元素与光明系的法师，在拥有毁灭性的群体杀伤力的同时，也拥有强大的辅助能力." },
        { 3, "诞生于部落森林的勇士，拥有最强的单体杀伤力，同时能够无视目标护甲，给目标造成巨大的伤害." },
        { 4, "妖娆鬼魅的女刺客,擅长克敌与无形之中,冷血与无情的代表,出手迅如闪电,往往在不经意间给人以致命的一击,战场上永不可忽视的角色,高暴击,高输出职业." }
    };

    public static string RoleName = UILabelEx.Get("主角");
    public static int RoleOccupation = 1;
    public static bool m_bClickCreate = false;

	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(m_btRandName, gameObject, "ClickRandName", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btCreateLords, gameObject, "ClickCreateLords", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);
		
        for (int i=0; i<m_btLords.Length; i++)
        {
            GlobalMethod.RegistObjectMessage(m_btLords[i], gameObject, "ClickLords", UIButtonMessage.Trigger.OnClick, true);
            m_spLordsIcon[i] = m_btLords[i].transform.FindChild("Background").GetComponent<UISprite>();
            // Every button starts with its unselected sprite and its light hidden.
            m_spLordsIcon[i].spriteName = m_strLordIcon[i + 1] + "2";
            m_obLight[i] = m_btLords[i].transform.FindChild("Light/spLight").gameObject;
            m_obLight[i].SetActive(false);
        }
        InitWindow();
        // Cleared here so a click flag from an earlier visit does not carry over.
        m_bClickCreate = false;

        NetState nsState = ValidateServer.GetNetState();
        if (nsState != NetState.NSConnected && nsState != NetState.NSInit)
        {
            ValidateServer.Connect(ValidateServer.m_strIP, ValidateServer.m_iPort, ValidateServer.m_iSid);
        }
	}

    void Awake()
    {
        // Awake runs before Start, so the first two buttons have already swapped places before
        // they are set up.
        switch(VersionDefine.m_defaultPro)
        {
            case LordsProfession.Barbarians:
                Vector3 pos = m_btLords[1].transform.localPosition;
                m_btLords[1].transform.localPosition = m_btLords[0].transform.localPosition;
                m_btLords[0].transform.localPosition = pos;
                break;
            default:
                break;
        }
    }

	void InitWindow()
	{
        //随机给一个名字
        m_inputLordsName.text = SubName(ToolString.RandChineseName());

        // Integer Random.Range excludes its upper bound, so this yields 1, 2 or 3, one per button.
        LordsProfession randomProfession = (LordsProfession)UnityEngine.Random.Range(1, 4);
        SelectOneProfession((int)randomProfession);
        // Set after the selection, so on this first call m_selectedLord is still null and nothing
        // is deselected.
        m_selectedLord = m_btLords[(int)randomProfession - 1];
	}

    void ClickBack()
    {
        ServerListPanel.m_bBack = true;
        ServerListPanel.Create();
    }

    void ClickCreateLords()
    {
        if (CheckLordsName(m_inputLordsName.text))
        {
            NetState nsState = ValidateServer.GetNetState();
            // When connected, the request is sent at once. While initialising, only the flag is
            // set. Any other state sets the flag and starts a new connection.
            if (nsState == NetState.NSConnected)
            {
                SendLordInfo();
            }
            else if (nsState == NetState.NSInit)
            {
                m_bClickCreate = true;
            }
            else
            {
                m_bClickCreate = true;
                ValidateServer.Connect(ValidateServer.m_strIP, ValidateServer.m_iPort, ValidateServer.m_iSid);
            }
        }
    }

    public void SendLordInfo()
    {
        ValidateServer.SendCreateLordInfo(PlayerInfo.m_validate.iUserID, m_inputLordsName.text, m_eLordProfession);
        RoleName = m_inputLordsName.text;
        RoleOccupation = m_eLordProfession;
    }

    void ClickRandName()
    {
        m_inputLordsName.text = SubName(ToolString.RandChineseName());
    }

    /// <summary>
    /// Cuts a name to 5 characters for the chinese build and to 12 otherwise; a 14-letter name such
    /// as "Abcdefghijklmn" keeps its first 12.
    /// </summary>
    string SubName(string strName)
    {
        if (VersionDefine.LANGUAGE_VER == "chinese")
        {
            int maxChineseSize = 5;
            if (strName.Length > maxChineseSize)
            {
                strName = strName.Substring(0, maxChineseSize);
            }
        }
        else if (strName.Length > MAX_NAME_SIZE_FOREIGN)
        {
            strName = strName.Substring(0, MAX_NAME_SIZE_FOREIGN);
        }
        return strName;
    }

    bool CheckLordsName(string strLordsName)
    {
        //只允许汉字字母数字
        if (!ToolString.IsOnlyChineseLettersAndNums(strLordsName))
        {
            Toast.Show(UILabelEx.Get("角色名创建不合法，请换个名字"), null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }

        // 简体屏蔽关键字
        if (VersionDefine.LANGUAGE_VER == "chinese")
        {
            // CheckName takes the name by ref, so later checks see whatever it leaves in
            // strLordsName.
            if (!ToolString.CheckName(ToolString.strSensitiveCharacter, ref strLordsName))
            {
                Toast.Show(UILabelEx.Get("角色名包含敏感字符，请换个名字"), null, "DynamicPrefabs/UIToast/Toast");
                return false;
            }
        }

        // 简体不可见字符
        if (VersionDefine.LANGUAGE_VER == "chinese")
        {
            if (!ToolString.IsVisibleText(strLordsName))
            {
                Toast.Show(UILabelEx.Get("角色名包含不可见字符，请换个名字"), null, "DynamicPrefabs/UIToast/Toast");
                return false;
            }
        }
            // Length is measured by CalcStringCount, not by character count, and only a count
            // below 1 fails here.
            if (ToolString.CalcStringCount(strLordsName) < 1)
            {
                Toast.Show(UILabelEx.Get("角色名长度不能小于2个汉字或4个字母"), null, "DynamicPrefabs/UIToast/Toast");
                return false;
            }
            // A count over MAX_NAME_SIZE (10) fails in the chinese build; other builds accept up
            // to 24, so a count of 15 passes and 25 fails.
            if (ToolString.CalcStringCount(strLordsName) >MAX_NAME_SIZE)
            {
                if (VersionDefine.LANGUAGE_VER == "chinese")
                {
                    Toast.Show(UILabelEx.Get("角色名长度不能大于5个汉字或10个字母"), null, "DynamicPrefabs/UIToast/Toast");
                    return false;
                }
                else if (ToolString.CalcStringCount(strLordsName) > 24)
                {
                    Toast.Show(UILabelEx.Get("角色名长度不能大于12个字母"), null, "DynamicPrefabs/UIToast/Toast");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
    }

    public static void Create()
    {
        Create(WIN_PATH);
    }

    /// <summary>
    /// Only the three lord buttons select a profession; any other sender gets a toast yet still
    /// becomes m_selectedLord.
    /// </summary>
    void ClickLords(GameObject param)
    {
        if (param == m_btLords[0])
        {
            SelectOneProfession(1);
        }
        else if (param == m_btLords[1])
        {
            SelectOneProfession(2);
        }
        else if (param == m_btLords[2])
        {
            SelectOneProfession(3);
        }
        else
        {
            Toast.Show("敬请期待~~~", null, "DynamicPrefabs/UIToast/Toast");
        }
        m_selectedLord = param;
    }

    void SelectOneProfession(int eProfession)
    {
        // Reselecting the current profession does nothing.
        if (eProfession == m_eLordProfession)
        {
            return;
        }
        if (m_selectedLord != null)
        {
            if (m_eLordProfession != 0)
            {
                // The previous button goes back to its unselected sprite and its light is hidden.
                m_spLordsIcon[m_eLordProfession - 1].spriteName = m_strLordIcon[m_eLordProfession] + "2";
                m_obLight[m_eLordProfession - 1].SetActive(false);
            }
        }

        m_eLordProfession = eProfession;
        m_spLordsIcon[eProfession - 1].spriteName = m_strLordIcon[eProfession] + "1";
        m_obLight[eProfession - 1].SetActive(true);
        m_labelLordsIntro.text = UILabelEx.Get(m_strLordIntroduction[m_eLordProfession]);
        m_spLordsName.spriteName = m_strLordName[m_eLordProfession];
    }
    /// <summary>
    /// Restores the static name, occupation and click flag to their starting values.
    /// </summary>
    public static void ResetData()
    {
        RoleName = UILabelEx.Get("主角");
        RoleOccupation = 1;
        m_bClickCreate = false;
    }
}
