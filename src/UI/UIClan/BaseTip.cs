using UnityEngine;

public class BaseTip : MonoBehaviour
{
    private static BaseTip m_current;

    void Awake()
    {
        // Only the newest tip is tracked. Earlier tips can be hidden only by passing them in.
        m_current = this;
    }

    // the given tip, or the newest when none is given
    public static void Hide(BaseTip tip)
    {
        // The Unity null check skips tips that are already destroyed. m_current is cleared only
        // when it was the tip hidden.
        if (tip == null)
            tip = m_current;
        if (tip)
            Destroy(tip.gameObject);
        if (tip == m_current)
            m_current = null;
    }

    void OnClick()
    {
        Hide(this);
    }
}
