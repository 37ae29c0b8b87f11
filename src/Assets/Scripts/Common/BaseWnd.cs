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
        go.AddComponent<BoxCollider>().size = new Vector3(2000, 2000, 0);
        GlobalMethod.RegistObjectMessage(go, wnd, func);
    }
}
