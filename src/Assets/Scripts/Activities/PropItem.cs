/*
 * Shows one reward entry as an icon and a count. Type 1 uses "res_" plus the ID, so type 1 with ID
 * 5 gives "res_5"; any other type uses "item_" plus the ID.
 */
using UnityEngine;

public class PropItem : MonoBehaviour
{
    public UISprite m_spIcon;
    public UILabel m_lbCount;

    public void SetInfoNew(G_NomalValue value)
    {
        gameObject.SetActive(true);
        m_spIcon.spriteName = (value.iType == 1 ? "res_" : "item_") + value.iID;
        m_lbCount.text = value.iCount.ToString();
    }
}
