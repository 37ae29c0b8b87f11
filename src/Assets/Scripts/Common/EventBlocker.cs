using UnityEngine;

// on a window: Cancel closes it on a touch outside it (the full-screen collider behind it)
public class EventBlocker : MonoBehaviour
{
    public enum EventBlockType
    {
        Cancel,
    }

    public static void Create(GameObject wnd, EventBlockType type)
    {
        wnd.AddComponent<EventBlocker>();
        BaseWnd.InitCollider(wnd, "OnBlockerClick");
    }

    void OnBlockerClick()
    {
        Destroy(gameObject);
    }
}
