using UnityEngine;

public class BaseWnd : MonoBehaviour
{
    public void OnClose()
    {
        Destroy(gameObject);
    }

    // a full-screen collider behind the window: a touch on it sends func to the window
    public static void InitCollider(GameObject wnd, string func, bool bBlock = false)
    {
        GameObject go = new GameObject("Collider");
        go.transform.parent = wnd.transform;
        go.transform.localPosition = new Vector3(0, 0, 1);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2000, 2000, 0);
        UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
        msg.target = wnd;
        msg.functionName = func;
        msg.trigger = UIButtonMessage.Trigger.OnClick;
    }
}
