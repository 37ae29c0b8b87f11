using UnityEngine;

// a full-screen collider behind a window; Cancel closes the window on a touch outside it
public class EventBlocker : MonoBehaviour
{
    public enum EventBlockType
    {
        Cancel,
    }

    EventBlockType m_Type;

    public static EventBlocker Create(GameObject wnd, EventBlockType type)
    {
        GameObject go = new GameObject("EventBlocker");
        go.transform.parent = wnd.transform;
        go.transform.localPosition = new Vector3(0, 0, 1);
        go.AddComponent<BoxCollider>().size = new Vector3(2000, 2000, 0);
        EventBlocker blocker = go.AddComponent<EventBlocker>();
        blocker.m_Type = type;
        return blocker;
    }

    void OnClick()
    {
        if (m_Type == EventBlockType.Cancel)
            Destroy(transform.parent.gameObject);
    }
}
