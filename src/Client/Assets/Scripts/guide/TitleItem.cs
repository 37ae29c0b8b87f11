/*
 * List entry for one master title. UpdateTitleData reads the title definition and sets the state
 * from player data: a title with no record is inactive, and one with a record is active or used
 * depending on bIsUse. When the current window is a MasterTitle, a click asks it to move the
 * selection highlight, marks this entry selected and sends it the ID and state.
 */
using UnityEngine;

public class TitleItem : MonoBehaviour
{
    public enum TitleState
    {
        TITLE_INACTIVE,
        TITLE_ACTIVE,
        TITLE_USED,
    }

    public UISprite lbBg;
    public UILabel lbName;
    public int m_titleId;
    public bool m_bSelect = false;
    private TitleState m_state;

    public void UpdateTitleData(int titleID)
    {
        m_titleId = titleID;
        G_MasterTitle title = new G_MasterTitle();
        ScriptInfo.G_GetMasterTitle(titleID, ref title);
        m_state = TitleState.TITLE_INACTIVE;
        if (PlayerData.MyData.hasData((long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, titleID))
        {
            G_TitleData data = (G_TitleData)PlayerData.MyData[(long)PLAYERDATAID.MASTER_TITLEDATA_CMD_S, titleID];
            m_state = data.bIsUse ? TitleState.TITLE_USED : TitleState.TITLE_ACTIVE;
        }
        // Inactive titles get one colour tag and owned titles another; the trailing [-] closes the
        // tag.
        lbName.text = (m_state == TitleState.TITLE_INACTIVE ? "[808080]" : "[692A00]") + ChatInput.BytesToString(title.cName) + "[-]";
    }

    void OnClick()
    {
        MasterTitle wnd = MasterWnd.Wnd as MasterTitle;
        if (wnd == null)
        {
            return;
        }
        wnd.ChangeSelectEffect(gameObject);
        m_bSelect = true;
        lbBg.spriteName = "win_xiaokuang_xz";
        lbBg.MakePixelPerfect();
        wnd.UpdateDisplay(m_titleId);
        wnd.SetButtonEnable(m_state);
        // The time text depends only on the state: inactive titles show the not-obtained text, all
        // others the permanent text.
        wnd.UpdateTime(m_state == TitleState.TITLE_INACTIVE ? "未获得" : "永久");
    }
}
