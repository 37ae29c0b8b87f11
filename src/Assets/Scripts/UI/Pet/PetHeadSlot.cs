/*
 * One clickable pet-head entry among sibling slots. SetHead stores the change ID and callback,
 * renames the object to that ID, and sets the select and in-use markers. A click leaves this the
 * only selected slot under the same parent, then passes its change ID to the callback, if one was
 * given.
 */
using UnityEngine;

public class PetHeadSlot : MonoBehaviour
{
    public UISprite spHead;
    public GameObject goSelect;
    public GameObject goInUse;

    private int m_iChangeID;
    private System.Action<int> m_onClick;

    public void SetHead(int changeID, bool isSelected, bool isInUse, System.Action<int> onClick)
    {
        m_iChangeID = changeID;
        m_onClick = onClick;
        name = changeID.ToString();
        goSelect.SetActive(isSelected);
        goInUse.SetActive(isInUse);
        WndPet.CreatePetHead(changeID, spHead, WndPet.PetFixPos.Center);
    }

    void OnClick()
    {
        foreach (PetHeadSlot slot in transform.parent.GetComponentsInChildren<PetHeadSlot>())
        {
            slot.goSelect.SetActive(slot == this);
        }
        if (m_onClick != null)
        {
            m_onClick(m_iChangeID);
        }
    }
}
