/*
 * The chat window. Start wires the send button and the channel buttons to messages, then loads the
 * chosen channel's text into the list. The channel and shortcut are static, so they carry over to
 * the next window. Clicking a user link in the list switches to private chat with that user.
 */
using UnityEngine;

public class MasterChat : MasterWnd
{
    public const string WIN_PATH = "Chat/MasterChat";

    /// <summary>
    /// True while a window instance exists.
    /// </summary>
    public static bool IsExit { get { return GetInstance<MasterChat>() != null; } }
    public static ChatChannelType channelType = ChatChannelType.ALL;
    public static ChatShortCutType shortCutType = ChatShortCutType.WORLD;
    public static string privateName = string.Empty;
    public static UITextListEx textList { get { return GetInstance<MasterChat>().m_textList; } }

    public UITextListEx m_textList;
    public GameObject m_input;
    public GameObject m_btSend;
    public GameObject[] m_btChannel;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btSend, m_input, "SubmitMessage", UIButtonMessage.Trigger.OnClick, true);
        foreach (GameObject bt in m_btChannel)
            GlobalMethod.RegistObjectMessage(bt, gameObject, "ClickChannel", UIButtonMessage.Trigger.OnClick, true);
        // Opening the window clears the reminder flag.
        ButtonChat.m_bRemind = false;
        ChatInput.SetChatTxtToTextList(m_textList, channelType);
    }

    void ClickChannel(GameObject bt)
    {
        // The channel is the button's index in m_btChannel, so the buttons must be in
        // ChatChannelType order. ALL and SYSTEM keep the previous shortcut.
        channelType = (ChatChannelType)System.Array.IndexOf(m_btChannel, bt);
        if (channelType == ChatChannelType.PRIVATE)
            shortCutType = ChatShortCutType.PRIVATE;
        else if (channelType == ChatChannelType.WORLD)
            shortCutType = ChatShortCutType.WORLD;
        else if (channelType == ChatChannelType.TEAM)
            shortCutType = ChatShortCutType.TEAM;
        ChatInput.SetChatTxtToTextList(m_textList, channelType);
    }

    void OnClickKeyword(GameObject link)
    {
        string[] items = link.name.Split(',');
        // Link names come from UITextListEx as "Type,ID" with a numeric ID; only this one type is
        // handled.
        if (items[0] != UILabelEx.Get("用户"))
            return;
        // The ID is parsed as a user id and turned into the private chat name.
        privateName = ChatMessage.GetUserName(uint.Parse(items[1]));
        // Going through ClickChannel sets both the channel and the shortcut to PRIVATE and reloads
        // the text.
        ClickChannel(m_btChannel[(int)ChatChannelType.PRIVATE]);
    }

    public static void Create()
    {
        Create(WIN_PATH);
    }
}
