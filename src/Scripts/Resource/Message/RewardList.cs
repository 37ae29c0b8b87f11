/*
 * Holds a label and sets its text when asked.
 */
using UnityEngine;

public class RewardList : MonoBehaviour
{
    public UILabel m_lbText;

    public void SetText(string strText)
    {
        m_lbText.text = strText;
    }
}
