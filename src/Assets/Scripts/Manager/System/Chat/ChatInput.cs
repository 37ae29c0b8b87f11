/*
 * Handles chat input and the shared chat history for the town UI. SubmitMessage cleans the typed
 * text, trims it to a weighted length, masks sensitive words and passes it to SendChatMessage,
 * which sends it on the channel picked in MasterChat and echoes it locally. Each echoed line is
 * stored by ChatWholeInfo in the static wholeChat list as NGUI color-tagged text, then
 * AddChatTxtToChannel shows that newest entry if the open channel accepts it. The Get…Txt
 * formatters share two static StringBuilders, and Destroy clears the static state on exit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class ChatInput : MonoBehaviour
{

    /// <summary>
    /// Used twice: as the weighted length limit in bSubstring and as the maximum number of entries
    /// kept in wholeChat.
    /// </summary>
    const int chatNumMax = 255;	//聊天字符串最大长度
    /// <summary>
    /// NGUI color tags in [RRGGBB] form; each formatter closes its colored span with [-].
    /// </summary>
    public const string COLOR_SYSTEM = "[692A00]";//系统颜色
    public const string COLOR_GM_SYSTEM = "[FF0000]";//GM系统信息
    public const string COLOR_PRIVATE = "[B404AE]";//私聊颜色
    public const string COLOR_WORLD = "[FFFFFF]";//世界频道颜色
    public const string COLOR_NAME = "[FFF600]"; //名字颜色
    public const string COLOR_TEAM = "[187B00]"; //战队颜色
    public const string COLOR_GM_NAME = "[2471C8]";//GM名字
    public const string COLOR_GM_TXT = "[2471C8]";//GM颜色
    public const string COLOR_SYSTEM_TOWN = "[FF9601]";//系统颜色
    public const string COLOR_PRIVATE_TOWN = "[F52AD1]";//私聊颜色
    public const string COLOR_TEAM_TOWN = "[38FF7A]";//战队颜色
    public const string COLOR_GM_NAME_TOWN = "[59A3FF]";//GM名字
    public const string COLOR_GM_TXT_TOWN = "[59A3FF]";//GM颜色
    private static string privateName;//私聊ID
    private UIInput mInput;
	/// <summary>
	/// Shared across all instances; ChatWholeInfo appends to the end and drops index 0 when full,
	/// so the last element is always the newest message.
	/// </summary>
	public static List<WholeChat> wholeChat = new List<WholeChat>();
	public UITextListEx textList;
    public bool supportKeyword = true;//能否自动识别超链接,此功能只能在主城和活动聊天功能中使用

	//自动填充长字符串
	public bool fillWithDummyData = false;
	
	/// <summary>
	/// Scratch buffers reused by every formatter; each call clears them first, so a result is only
	/// kept through the string it returns.
	/// </summary>
	static StringBuilder m_Name = new StringBuilder("a");
	static StringBuilder m_ChatTxt = new StringBuilder("a");
	// Use this for initialization
	void Start()
    {
		// SubmitMessage relies on mInput, so it must not run before Start has fetched the UIInput.
		mInput = GetComponent<UIInput>();
	}
	
	// Update is called once per frame
	void Update()
    {
    }

    void OnSubmit()
    {
    }

	public void SubmitMessage()
    {
		// Empty text after stripping symbols and newlines does nothing at all, and the input field
		// is left as typed.
		String content = NGUITools.StripSymbols(mInput.text);
        content = content.Replace("\n", string.Empty);
		if (!string.IsNullOrEmpty(content))
        {
			// A muted player's text is never sent; a local system line is stored and shown
			// instead, then the input is cleared as usual.
			if (TownMain.GetMasterInfo().bTalk > 0)
            {
                content = UILabelEx.Get("您已经被禁言！");
                ChatWholeInfo(ChatChannelType.SYSTEM, content, null, 0, null, 0, false);
				AddChatTxtToChannel(wholeChat[wholeChat.Count - 1]);
				TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(content));
			}
            else
            {
                // Truncates to 255 weighted units before masking, so masking never changes the
                // length again.
                content = bSubstring(content, chatNumMax);
				print("限制字符串，len = " + content.Length + "byte.len = " + System.Text.Encoding.UTF8.GetBytes(content).Length);
                content = ReplaceIllegalString(content);
                if (!supportKeyword)
                {
                    // Only the literal opening tag is removed, so typed text cannot produce a
                    // clickable keyword where links are not supported.
                    content = content.Replace("<keyword>", string.Empty);
                }
                SendChatMessage(content);
            }
            mInput.text=string.Empty;
            mInput.selected = false;
        }
        else
        {
        }
    }

    /// <summary>
    /// Sends on the channel in MasterChat.shortCutType, then echoes locally; for any other shortcut
    /// type nothing is sent or echoed, though SubmitMessage still clears the input.
    /// </summary>
    private void SendChatMessage(string chatTxt)
    {
        switch (MasterChat.shortCutType)
        {
            case ChatShortCutType.PRIVATE:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_PRIVATE_CHAT, chatTxt);
                ChatWholeInfo(ChatChannelType.PRIVATE, chatTxt, null, 0, MasterChat.privateName, 0, false);
                // ChatWholeInfo must run first, because the entry shown here is read back as the
                // last element of wholeChat.
                AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
				// The town chat copy is formatted with no keyword markup, unlike the stored entry,
				// whose private name always gets a keyword link.
				TownChat.UpdateTownChat(GetChatPrivateTxt(chatTxt, MasterChat.privateName, 0, false, false, COLOR_NAME));
                break;
            case ChatShortCutType.WORLD:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_WORLD_CHAT, chatTxt);
                CMD_G_MasterData thisMasterInfo = TownMain.GetMasterInfo();
                ChatWholeInfo(ChatChannelType.WORLD, chatTxt, thisMasterInfo.cNickName, thisMasterInfo.dwUserID, null, 0, false);
                AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatWorldTxt(chatTxt, thisMasterInfo.cNickName, thisMasterInfo.dwUserID, false, COLOR_NAME));
                break;
            case ChatShortCutType.TEAM:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_FIGHTTEAM_CHAT, chatTxt);
                CMD_G_MasterData thisMasterInfo2 = TownMain.GetMasterInfo();
                ChatWholeInfo(ChatChannelType.TEAM, chatTxt, thisMasterInfo2.cNickName, thisMasterInfo2.dwUserID, null, 0, false);
                AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatTeamTxt(chatTxt, thisMasterInfo2.cNickName, thisMasterInfo2.dwUserID, false));
                break;
        }

    }

    //把聊天内容 添加到频道 
    public static void AddChatTxtToChannel(WholeChat whole)
    {
        // Returns early when MasterChat.IsExit is false; the entry stays in wholeChat and appears
        // later through SetChatTxtToTextList.
        if (!MasterChat.IsExit)
            return;

        // An entry is shown only when the open channel equals its type or is ALL.
        switch (whole.type)
        {
            case ChatChannelType.PRIVATE:
                if (MasterChat.channelType == ChatChannelType.PRIVATE || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.WORLD:
                if (MasterChat.channelType == ChatChannelType.WORLD || MasterChat.channelType == ChatChannelType.ALL)
                {
					MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.SYSTEM:
                if (MasterChat.channelType == ChatChannelType.SYSTEM || MasterChat.channelType == ChatChannelType.ALL)
                {
					MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.TEAM:
                if (MasterChat.channelType == ChatChannelType.TEAM || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);                 
                }
                break;
        }
    }

    //从chatList 选择 某一频道 内容放进 chatFrame
    public static void SetChatTxtToTextList(UITextListEx textList, ChatChannelType type)
    {
        Debug.Log("切换频道： " + type);
        // Rebuilds the visible list from the whole history, adding each line with the second
        // argument false and refreshing once at the end.
        textList.Clear();
        foreach (WholeChat whole in ChatInput.wholeChat)
        {
            if (type == ChatChannelType.ALL)
            {
                textList.Add(whole.chatTxt, false);
            }
            else
            {
                if (whole.type == type)
                {
                    textList.Add(whole.chatTxt, false);
                }
            }
        }
        textList.UpdateVisibleText();

    }

    /// <summary>
    /// flag true formats an incoming line ("[Private] {0} says to you:"), false an outgoing one
    /// ("[Private] you say to {0}:"); the name gets its own color inside the pink private color.
    /// </summary>
    public static string GetChatPrivateTxt(string txt, string aimName, uint ID, bool flag, bool isNeedKey, string color = COLOR_NAME)
    {

        m_Name.Length = 0;
        m_ChatTxt.Length = 0;

        if (isNeedKey)
        {
            m_Name.Append(color + GetKeywordString(aimName, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + aimName + "[-]");
        }

        if (flag)
        {
            m_ChatTxt.Append(COLOR_PRIVATE + UILabelEx.Format("[私聊]{0}对您说：", m_Name.ToString()) + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_PRIVATE + UILabelEx.Format("[私聊]您对{0}说：", m_Name.ToString()) + txt + "[-]");
        }

        return m_ChatTxt.ToString();
    }

    public static string GetChatWorldTxt(string txt, string name, uint ID, bool isNeedKey, string color = COLOR_NAME)
    {

        m_Name.Length = 0;
        m_ChatTxt.Length = 0;

        if (isNeedKey)
        {
            m_Name.Append(color + GetKeywordString(name, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + name + "[-]");
        }

        m_ChatTxt.Append(COLOR_WORLD + UILabelEx.Format("[世界]{0}：", m_Name.ToString()) + txt + "[-]");
        return m_ChatTxt.ToString();
    }

    /// <summary>
    /// Always colors the name with COLOR_NAME; isSystem true skips the format string and joins the
    /// team label, the colon-ended name and the text directly.
    /// </summary>
    public static string GetChatTeamTxt(string txt, string name, uint ID, bool isNeedKey = true, bool isSystem = false)
    {

        m_Name.Length = 0;
        m_ChatTxt.Length = 0;

        if (isNeedKey)
        {
            m_Name.Append(COLOR_NAME + GetKeywordString(name, ID) + ":[-]");
        }
        else
        {
            m_Name.Append(COLOR_NAME + name + ":[-]");
        }

        if (!isSystem)
        {
            m_ChatTxt.Append(COLOR_TEAM + UILabelEx.Format("[战队]{0}：", m_Name.ToString()) + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_TEAM + UILabelEx.Get("[战队]") + m_Name.ToString() + txt + "[-]");
        }

        return m_ChatTxt.ToString();
    }

    public static string GetChatSystemTxt(string txt)
    {

        m_ChatTxt.Length = 0;
        m_ChatTxt.Append(COLOR_SYSTEM + UILabelEx.Get("[系统]") + txt + "[-]");
        return m_ChatTxt.ToString();
    }

    //把聊天内容 存放到 chatList 
    public static void ChatWholeInfo(ChatChannelType type, string txt, string userName = null, uint userID = 0, string aimName = null, uint aimID = 0, bool privateFlag = false, bool isGM = false)
    {
        // Keeps at most 255 entries: adding the 256th first removes the oldest.
        if (chatNumMax <= ChatInput.wholeChat.Count)
        {
            ChatInput.wholeChat.RemoveAt(0);
        }

        WholeChat newChat = new WholeChat();
        newChat.chatTxt = txt;
        newChat.userName = userName;
        newChat.userID = userID;
        newChat.type = type;
        newChat.aimName = aimName;
        newChat.aimID = aimID;

        switch (type)
        {
            case ChatChannelType.PRIVATE:
                // Private entries always carry a keyword link on the target name; GM messages swap
                // the name color to COLOR_GM_NAME.
                newChat.chatTxt = ChatInput.GetChatPrivateTxt(txt, aimName, aimID, privateFlag, true, isGM? COLOR_GM_NAME : COLOR_NAME);
                break;
            case ChatChannelType.WORLD:
                // A link is added only when the sender ID differs from PlayerInfo.m_dwGameID, so
                // the local player's own name is not clickable.
                newChat.chatTxt = ChatInput.GetChatWorldTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, isGM ? COLOR_GM_NAME : COLOR_NAME);
                break;
            case ChatChannelType.SYSTEM:
                newChat.chatTxt = ChatInput.GetChatSystemTxt(txt);
                break;
            case ChatChannelType.TEAM:
                // For team messages, privateFlag is passed on as the isSystem switch of
                // GetChatTeamTxt.
                newChat.chatTxt = ChatInput.GetChatTeamTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, privateFlag);
                break;
        }

        ChatInput.wholeChat.Add(newChat);

    }

    /// <summary>
    /// Decodes UTF-8 and keeps only the text before the first null character, so a fixed-size,
    /// zero-padded buffer yields just its string.
    /// </summary>
    public static string BytesToString(byte[] data)
    {
        if (data == null) return string.Empty;
        string[] ss = Encoding.UTF8.GetString(data).Split('\0');
        if (ss == null) return string.Empty;
        return ss[0].TrimEnd('\0');
    }


    /// <summary>
    /// Cuts text longer than 230 characters down to 230 and appends a null character; shorter text
    /// is returned unchanged.
    /// </summary>
    private static string LimitChatTxtLength(string txt)
    {
        if (txt.Length > 230)
        {
            return txt.Remove(230) + '\0';
        }
        else
        {
            return txt;
        }
    }


    private static string ReplaceIllegalString(string txt)
    {
        // The sensitive word list is split on newlines and tabs, and each entry loses its final
        // character before matching.
        string[] template = ToolString.strSensitiveCharacter.Split(new char[] { '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string info = txt;

        foreach (string word in template)
        {
            string replaceString = word.Remove(word.Length - 1);
            // Each match becomes the same number of asterisks, in list order, so an earlier
            // replacement can hide a later word. An entry of one character would leave an empty
            // search string, which String.Replace rejects with an exception.
            info = info.Replace(replaceString, SetStringValue('*', replaceString.Length));
        }
        return info;
    }



    ///设置字符串里的值
    public static string SetStringValue(char c, int len)
    {
        string content = string.Empty;
        // Zero or negative len gives an empty string.
        for (int i = 0; i < len; i++)
        {
            content += c;
        }
        return content;
    }

    static string GetKeyID(uint ID)
    {
        string content = ID.ToString();
        // Left-pads to six digits, e.g. 42 becomes "000042"; IDs of six or more digits are
        // returned unchanged.
        content = SetStringValue('0', 6 - content.Length) + content;
        return content;
    }

    static string GetKeywordString(string text, uint ID)
    {
        // For name "Bob" and ID 42 this gives <keyword><label,42>Bob<->, where label is the
        // localized text for "user".
        text = "<" + "keyword" + ">" + "<" + UILabelEx.Get("用户") + ',' + ID + ">" + text + "<" + "-" + ">";
        return text;
    }


    /// <summary>
    /// 截取字符串 支持汉字的截取
    /// </summary>
    /// <param name="s"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    private static string bSubstring(string s, int length)
    {
        // UTF-16 little-endian: each character is two bytes, low byte at the even index and high
        // byte at the odd one.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
        int n = 0;
        int i = 0;
        // A character whose high byte is zero counts 1, any other counts 3 (1 for the even byte
        // plus 2). The loop stops once the count reaches length.
        for (i = 0; i < bytes.GetLength(0) && n < length; i++)
        {
            if (i % 2 == 0)
            {
                n++;
            }
            else
            {
                if (bytes[i] > 0)
                {
                    //中文
                    n += 2;
                }
            }
        }
        // Stopping on an odd index means a character was only half taken. A nonzero high byte
        // drops it (i - 1), a zero one keeps it whole (i + 1). E.g. length 1: "a" returns "a",
        // while a character with a nonzero high byte returns "".
        if (i % 2 == 1)
        {
            if (bytes[i] > 0)
            {
                i = i - 1;
            }
            else
            {
                i = i + 1;
            }
        }
        return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
    }

    public static int GetBytesOfString(string str)
    {
        if (string.IsNullOrEmpty(str))
            return 0;
        // Same byte walk as bSubstring, but here a character with a nonzero high byte counts 2 and
        // any other counts 1.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
        int length = 0;
        for (int i = 0; i < bytes.GetLength(0); i++)
        {
            if (i % 2 == 0)
            {
                length++;
            }
            else
            {
                if (bytes[i] > 0)
                {
                    //中文
                    length++;
                }
            }
        }
        return length;
    }

    public static void Destroy()
    {
        // Clears the static chat state, including the whole history, so a later session starts
        // empty.
        GameExit.DelObject("ChatEvent");
        ChatInput.wholeChat.Clear();
        ChatMessage.Destroy();
        ChatRemind.mRemindTypeMap.Clear();
    }
}
