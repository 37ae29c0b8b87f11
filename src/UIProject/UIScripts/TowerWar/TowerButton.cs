/*
 * Shows one tower area as a button. After the prefab loads, Ready binds the area data and
 * UpdateDis picks the icon and the flag. Clicking an area sends an enter request for the page
 * range around its start checkpoint. Only when that request returns true does the static m_oldBt
 * selection move here and TowerMainPanel switch to the area's suitable checkpoint.
 */
using UnityEngine;

public class TowerButton : MonoBehaviour
{
    public GameObject m_objFlag;
    public GameObject m_objLight;
    public UISprite m_spBg;

    TowerAreaData m_areaData;
    static TowerButton m_oldBt = null;

    public static void Create(TowerAreaData areaData, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/TowerButton", areaData, onFinish);
    }

    void Ready(object param)
    {
        Init((TowerAreaData)param);
    }

    void Init(TowerAreaData areaData)
    {
        m_areaData = areaData;
        name = "area" + m_areaData.iAreaID;
        m_objLight.SetActive(false);

        UpdateDis();
    }

    public void UpdateDis()
    {
        G_TowerArea ta = new G_TowerArea();
        m_areaData.GetTowerArea(ref ta);

        CMD_G_MasterData gm = TownMain.GetMasterInfo();
        string strIcon = TowerDefineEx.GetAreaBtIcon(ta.iAreaID);
        // Appends 2 to the icon name when the player's grade is below the area's grade or
        // checkpoint iCPID is not passed; for example, icon "x" becomes "x2".
        if (gm.iGrade < ta.iGrade || !TowerAreaData.IsCheckpointPass(ta.iCPID))
        {
            strIcon += 2;
        }
        m_spBg.spriteName = strIcon;
        m_spBg.MakePixelPerfect();

        // The flag marks an area whose end checkpoint is passed.
        m_objFlag.SetActive(TowerAreaData.IsCheckpointPass(ta.iEndCPID));
    }

    public void BeSelect(bool bSelect)
    {
        m_objLight.SetActive(bSelect);
        if (bSelect)
            m_oldBt = this;
    }

    void OnClick()
    {
        // Clicking the area that is already selected sends no request.
        if (m_oldBt == this)
        {
            return;
        }

        G_TowerArea ta = new G_TowerArea();
        m_areaData.GetTowerArea(ref ta);

        int iLowCP = 0;
        int iHighCP = 0;
        int iCurCP = 0;
        // Fills, by ref, the low, high and current checkpoint IDs of the page that holds the
        // area's start checkpoint. Only low and high are sent.
        TowerMethod.GetPageLowHighCPID(ref ta, ta.iStartCPID, ref iLowCP, ref iHighCP, ref iCurCP);

        // The selection changes only if EnterApply returns true.
        if (TowerAreaData.EnterApply(ta.iAreaID, iLowCP, iHighCP))
        {
            if (m_oldBt != null)
                m_oldBt.BeSelect(false);
            BeSelect(true);
            TowerMainPanel.SetTower(m_areaData, m_areaData.GetSuitabelCp(), 0);
        }
    }
    public static TowerButton oldBt
    {
        get { return m_oldBt; }
        set { m_oldBt = value; }
    }

    public TowerAreaData areaData
    {
        get { return m_areaData; }
    }
}
