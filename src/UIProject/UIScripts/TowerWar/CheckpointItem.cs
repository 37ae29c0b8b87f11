/*
 * Displays one tower checkpoint as a list entry: Create loads the prefab asynchronously under a
 * parent, passing the index and checkpoint data so that Ready names the object by index and calls
 * Init. UpdateDis then picks the background, clock, challenge flag, floor number, boss line and
 * treasure from the checkpoint's open, boss and pass state, and fills two slot widgets for the
 * current page. The left and right buttons step m_iPage, then refresh the slots, the arrows and
 * the main panel. A static oldItem tracks the highlighted entry, so clicking one entry turns the
 * previous one off and tells TowerMainPanel which checkpoint is selected.
 */
using UnityEngine;

public class CheckpointItem : MonoBehaviour
{
    public UILabel m_lbNum;
    public GameObject m_objLight;
    public GameObject m_objSlotList;
    public UISprite m_spBg;
    public UISprite m_spBossFlag;
    public GameObject m_btLeft;
    public GameObject m_btRight;

    public GameObject m_objBossLine;
    public GameObject m_objChallengeFlag;
    public GameObject m_objTreasure;
    public GameObject m_objClock;
    public UISprite m_spFlag;
    public GameObject m_objNum;
    public UISprite m_spClock;

    /// <summary>
    /// Zero-based page of slots, with two slots per page, so page 1 covers slot indices 2 and 3.
    /// </summary>
    int m_iPage = 0;
    TowerSlotItem[] m_slotList;
    TowerCheckpointData m_cpData;
    /// <summary>
    /// Shared by all instances: the entry whose light is on, so that a new selection can turn the
    /// previous one off.
    /// </summary>
    static CheckpointItem m_oldItem = null;
    // Use this for initialization
    void Start()
    {
        // Clicks on the arrow buttons arrive as ClickLeft and ClickRight messages on this object.
        GlobalMethod.RegistObjectMessage(m_btLeft, gameObject, "ClickLeft", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRight, gameObject, "ClickRight", UIButtonMessage.Trigger.OnClick);
    }

    public static void Create(TowerCheckpointData cpData, int iIndex, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param p;
        p.cpData = cpData;
        p.iIndex = iIndex;
        // The Param struct is boxed and handed back to Ready once the prefab is instantiated, and
        // onFinish receives the new GameObject.
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/CheckpointItem", p, onFinish);
    }

    void Ready(object param)
    {
        Param p = (Param)param;
        // The object is named after its index, so index 3 gives "3".
        gameObject.name = p.iIndex.ToString();
        Init(p.cpData);
    }

    struct Param
    {
        public int iIndex;
        public TowerCheckpointData cpData;
    }

    public void Init(TowerCheckpointData cpData)
    {
        m_cpData = cpData;
        UpdateDis();
    }

    public int iPage
    {
        get { return m_iPage; }
    }

    public static CheckpointItem oldItem
    {
        get { return m_oldItem; }
        set { m_oldItem = value; }
    }

    /// <summary>
    /// Null data hides the whole entry and skips every other step. Otherwise every part is rebuilt,
    /// so Init can be called again to rebind the entry to other data.
    /// </summary>
    void UpdateDis()
    {

        //update bg
        if (m_cpData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        if (m_cpData.IsOpen())
        {
            if (m_cpData.bBoss)
            {
                m_spBg.spriteName = "bg_boss1";
            }
            else
            {
                m_spBg.spriteName = "bg_anzhita";
            }

            m_spBg.color = TowerDefineEx.GetAreaBgColor(m_cpData.iAreaID);

            // update level num or clock
            SetClock(false);
            // The challenge flag shows only on open checkpoints that are not yet passed.
            SetChallengeFlag(!m_cpData.IsPass(), m_cpData.bBoss);
            SetNum(true, m_cpData.bBoss, m_cpData.iFloor);
        }
        else
        {
            //close
            m_spBg.spriteName = "bg_weikaiqi1";
            m_spBg.color = Color.white;
            // A closed checkpoint shows the clock in place of the floor number, with a separate
            // clock sprite for boss checkpoints.
            SetClock(true, m_cpData.bBoss);
            SetChallengeFlag(false);
            SetNum(false);
        }



        m_objBossLine.SetActive(m_cpData.bBoss);

        // update treasure
        SetTreasure(m_cpData.iTreasureID != 0);

        // UpdateSlot and UpdataArrow both read m_cpData, so they must stay below the null check
        // above.
        UpdateSlot();

        // arrow update

        UpdataArrow();

    }

    /// <summary>
    /// SetActive is called only when the state actually changes, and the sprite is swapped and
    /// resized only while the clock is visible.
    /// </summary>
    void SetClock(bool bActive, bool bBoss = false)
    {
        if (m_objClock.activeSelf != bActive)
        {
            m_objClock.SetActive(bActive);
        }
        if (bActive)
        {
            if (bBoss)
            {
                m_spClock.spriteName = "win_liantiao3";
            }
            else
            {
                m_spClock.spriteName = "win_liantiao2";
            }
            m_spClock.MakePixelPerfect();
        }
    }

    void SetChallengeFlag(bool bActive, bool bBoss = false)
    {
        if (m_objChallengeFlag.activeSelf != bActive)
        {
            m_objChallengeFlag.SetActive(bActive);
        }
        if (bActive)
        {
            if (bBoss)
            {
                m_spFlag.spriteName = "win_qizi2";
            }
            else
            {
                m_spFlag.spriteName = "win_qizi1";
            }
        }
    }

    void SetTreasure(bool bActive)
    {
        if (bActive != m_objTreasure.activeSelf)
        {
            m_objTreasure.SetActive(bActive);
        }
    }

    void SetNum(bool bActive, bool boss = false, int iNum = 0)
    {
        if (bActive != m_objNum.activeSelf)
        {
            m_objNum.SetActive(bActive);
        }

        if (bActive)
        {
            m_lbNum.text = iNum.ToString();
            if (boss)
            {
                m_spBossFlag.spriteName = "win_censhudi2";
            }
            else
            {
                m_spBossFlag.spriteName = "win_censhudi";
            }
            m_spBossFlag.MakePixelPerfect();
        }
    }

    /// <summary>
    /// The first call creates two TowerSlotItem children asynchronously and stores each one at its
    /// position j as its load finishes. Later calls re-init the two existing slots with the current
    /// page's slot indices. For example, with m_iPage = 1, slots 2 and 3 go to positions 0 and 1.
    /// </summary>
    void UpdateSlot()
    {
        if (m_slotList == null)
        {
            m_slotList = new TowerSlotItem[2];

            int iStart = m_iPage * 2;
            int iEnd = iStart + 2;

            for (int i = iStart, j = 0; i < iEnd; ++i, ++j)
            {
                // Copies j so that each callback captures its own position rather than the shared
                // loop variable's final value.
                int index = j;
                TowerSlotItem.Create(m_objSlotList, m_cpData, i,
                    delegate(GameObject go)
                    {
                        TowerSlotItem gs = go.GetComponent<TowerSlotItem>();
                        m_slotList[index] = gs;
                    }
                    );
            }
        }
        else
        {
            int iStart = m_iPage * 2;
            int iEnd = iStart + 2;

            for (int i = iStart, j = 0; i < iEnd; ++i, ++j)
            {
                // Requires both slot loads from the first call to have completed, since each
                // position is filled only by its load callback.
                m_slotList[j].Init(m_cpData, i);
            }
        }
    }

    /// <summary>
    /// The left arrow is hidden on page 0. The right arrow shows when the checkpoint's slot array
    /// holds a value other than -1 at the first index of the next page; for example, page 0 checks
    /// iSlot[2].
    /// </summary>
    void UpdataArrow()
    {
        m_btLeft.SetActive(m_iPage != 0);

        int iSlot = (m_iPage + 1) * 2;

        G_TowerCheckPoint cp = m_cpData.GetCheckPoint();
        m_btRight.SetActive(cp.iSlot[iSlot] != -1);
    }

    void OnClick()
    {
        // Clicking the entry that is already selected does nothing, so TowerMainPanel is not
        // notified again.
        if (m_oldItem == this)
        {
            return;
        }
        if (m_oldItem != null)
            m_oldItem.BeSelected(false);
        BeSelected(true);
        TowerMainPanel.SelectCP(m_cpData);
    }

    public void BeSelected(bool bSelected)
    {
        m_objLight.SetActive(bSelected);
        // Deselecting only turns the light off and leaves oldItem unchanged; the next selection
        // overwrites it.
        if (bSelected)
            m_oldItem = this;
    }

    void ClickLeft()
    {
        // Relies on UpdataArrow hiding the left button on page 0 to keep the page from going below
        // zero.
        --m_iPage;
        UpdateSlot();
        UpdataArrow();
        TowerMainPanel.UpdateDis(m_cpData);
    }

    void ClickRight()
    {
        // Relies on UpdataArrow hiding the right button when the next page's first slot is -1.
        ++m_iPage;
        UpdateSlot();
        UpdataArrow();
        TowerMainPanel.UpdateDis(m_cpData);
    }
}
