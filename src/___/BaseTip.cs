using UnityEngine;

public class BaseTip : MonoBehaviour
{
    private static BaseTip m_current;

    void Awake()
    {
        m_current = this;
    }

    public static void Hide(BaseTip tip)
    {
        if (m_current)
            Destroy(m_current.gameObject);
        m_current = null;
    }

    void OnClick()
    {
        Hide(null);
    }
}
